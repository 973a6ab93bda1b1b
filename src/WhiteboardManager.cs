/*
 * Keeps a PDF on a shared whiteboard in step across networked clients. A client picks a PDF, using
 * the native picker on Android and a file browser elsewhere, and uploads it over HTTP. It then
 * sends the file name to the server, which resets the SyncVar page counters and tells every
 * observer to download the PDF. Each client that downloads the PDF reports its page count back to
 * the server. It renders the current page into a texture shown on both a mesh and a UI image. Page
 * turns go through server RPCs that clamp CurentPage, then an observers RPC makes each client
 * re-render.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using DG.Tweening;
using FishNet;
using FishNet.Connection;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using Paroxe.PdfRenderer;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

public class WhiteboardManager : NetworkBehaviour
{

    /// <summary>
    /// Zero-based index of the shown page, written on the server; RpcNext and RpcPrev keep it
    /// within 0 to MaxPage - 1.
    /// </summary>
    [SyncVar]
    public int CurentPage;

    /// <summary>
    /// Set to 1 when a new file arrives, then to the page count a client reports after downloading.
    /// </summary>
    [SyncVar]
    public int MaxPage;
    /// <summary>
    /// Name of the current file; InitWait treats an empty value as no material, and DownloadPDF
    /// builds its URL from the file-name part.
    /// </summary>
    [SyncVar]

    public string whiteboardName;

    public GameManager gameManager;



    public PDFDocument pdfDocument;
    /// <summary>
    /// Reused by WaitPdfPage and replaced with a fresh instance in UpdateDisplayPdf.
    /// </summary>
    PDFRenderer Pdfrenderer = new PDFRenderer();

    /// <summary>
    /// Each render creates a new Texture2D, so the previous one is destroyed before it is replaced.
    /// </summary>
    private Texture2D tex;

    public Texture2D downloadingTexture;

    public Texture2D noMateriTexture;

    public string selectedFilePath;

    public GameObject btnUpload;

    public GameObject btnSelect;

    public GameObject txtWaitingUpload;


    public GameObject txtfilepath;

    public GameObject papanRenderer;

    public RawImage papanPanelImg;

    public UploadMateriPanelHelper uploadMateriPanelHelper;

    public MateriPanelHelper materiPanelHelper;


    /// <summary>
    /// Extension filter passed to the desktop file browser.
    /// </summary>
    string[] extensions = {"pdf"};


    /// <summary>
    /// FishNet fills conn on the server with the calling connection; the caller's first object must
    /// carry a PlayerStat.
    /// </summary>
    [ServerRpc(RequireOwnership = false)]
    void RpcNewFile(string newPath, NetworkConnection conn = null)
    {


        // Accepted only when the caller's role string is "Dosen" or GameData.LocalMode is set.
        if (conn.FirstObject.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen") ||
            conn.FirstObject.GetComponent<PlayerStat>()._playerRoleClient == "Dosen" || GameData.LocalMode)
        {
            whiteboardName = newPath;
            // MaxPage 1 and page 0 keep the index valid until the real page count is reported.
            MaxPage = 1;
            CurentPage = 0;


            // Makes every observer, including the uploader, download the new file.
            RpcOnNewMateri();
        }
        else
        {
            Debug.Log("NOT DOSEN!");
        }
    }

    //This da handling pdf rendering


    [ServerRpc(RequireOwnership = false)]
    void RpcSetPageMax(int maxPage, NetworkConnection conn = null)
    {
    

        // Same role check as RpcNewFile, so only a permitted caller can set the page count.
        if (conn.FirstObject.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen") ||
            conn.FirstObject.GetComponent<PlayerStat>()._playerRoleClient == "Dosen" || GameData.LocalMode)
        {
            MaxPage = maxPage;
        }
        else
        {
            Debug.Log("NOT DOSEN!");
        }
    }
    IEnumerator WaitPdfPage()
    {
        // CurentPage is read after this delay, not at the moment the RPC arrives.
        yield return new WaitForSeconds(.5f);

        if (pdfDocument != null && pdfDocument.IsValid)
        {
            uploadMateriPanelHelper.textCurentFile.text = whiteboardName;
            Destroy(tex);
            // Pages are always rendered at 1920x1080, whatever the page's own size.
            tex = Pdfrenderer.RenderPageToTexture(pdfDocument.GetPage(CurentPage), 1920, 1080);
            Debug.Log("Update PDF Page:" + CurentPage);
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;
            tex.anisoLevel = 0;

            papanRenderer.GetComponent<MeshRenderer>().material.mainTexture = tex;
            papanPanelImg.texture = tex;
        }
        else
        {
            Debug.Log("Pdf document Not Valid");
        }
    }


    [ServerRpc(RequireOwnership = false)]
    public void RpcNext()
    {
        // Example: MaxPage 5, CurentPage 4 gives 5, which is at least 5, so it is set back to
        // Mathf.Max(4, 0) = 4; with MaxPage 0 it becomes 0.
        CurentPage += 1;
        if (CurentPage >= MaxPage)
        {
            CurentPage = Mathf.Max(MaxPage - 1, 0);
        }

        RpcUpdatePage();
    }

    [ServerRpc(RequireOwnership = false)]
    public void RpcPrev()
    {
        // Example: at page 0 this gives -1, which the check below sets back to 0.
        CurentPage -= 1;

        if (CurentPage < 0)
        {
            CurentPage = 0;
        }

        RpcUpdatePage();
    }

    /// <summary>
    /// Runs on each observing client, so every display re-renders the same page.
    /// </summary>
    [ObserversRpc]
    void RpcUpdatePage()
    {
        StartCoroutine(WaitPdfPage());

    }

    //This da handling pdf file upload


    public void OpenFile()
    {
        // Only an Android build outside the editor uses the native picker; the editor and other
        // platforms use the file browser.
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            OpenFileAndroid();
        }
        else
        {
            OpenFileMacWindows();
        }
    }

    private void OpenFileMacWindows()
    {
        // The result arrives later through OnOpenFilesComplete, which Start wires to
        // onOpenFilesComplete.
        Crosstales.FB.FileBrowser.Instance.OpenSingleFile("Select Class Material", "", "", extensions);
        Debug.Log("Opening");
    }

    private void OpenFileAndroid()
    {
        // Permission is requested when denied, and PickFile is called either way.
        if (NativeFilePicker.CheckPermission(true) == NativeFilePicker.Permission.Denied)
        {
            NativeFilePicker.RequestPermission(true);
        }

        string[] fileTypes = { "application/pdf" };


        // The callback receives null on cancel; otherwise it shows the upload button and stores
        // the path for Upload.
        NativeFilePicker.Permission permission = NativeFilePicker.PickFile((path) =>
        {
            if (path == null)
            {
                Debug.Log("Operation cancelled");
            }
            else
            {
                btnUpload.gameObject.SetActive(true);
                txtfilepath.GetComponent<TextMeshProUGUI>().text = path;
                selectedFilePath = path;
                Debug.Log($"Picked file: {path}");
            }
        }, fileTypes);

        Debug.Log("Permission result: " + permission);
    }

    public void UploadToServer()
    {
        // Both buttons stay hidden until Upload finishes, so no second upload can start meanwhile.
        btnSelect.gameObject.SetActive(false);
        btnUpload.gameObject.SetActive(false);
        txtWaitingUpload.gameObject.SetActive(true);
        txtWaitingUpload.GetComponent<TextMeshProUGUI>().text = "(Uploading..)";

        StartCoroutine(Upload());
    }

    IEnumerator Upload()
    {
      
        txtWaitingUpload.gameObject.SetActive(false);
        WWWForm form = new WWWForm();
        // Reads the whole file into memory and sends it as the multipart field "file" under its
        // original file name.
        form.AddBinaryData("file", File.ReadAllBytes(selectedFilePath), Path.GetFileName(selectedFilePath));
        UnityWebRequest www = UnityWebRequest.Post("https://classroom.example/play/api/uploadmateri.php", form);
        
        yield return www.SendWebRequest();
        // On failure the buttons come back and the material panel button is disabled.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(www.error);
            txtWaitingUpload.gameObject.SetActive(true);
            txtWaitingUpload.GetComponent<TextMeshProUGUI>().text = "<color=red>(Last Upload Failed)";
            btnSelect.gameObject.SetActive(true);
            btnUpload.gameObject.SetActive(true);
            materiPanelHelper.DisableButton();
        }
        else
        {
            txtWaitingUpload.gameObject.SetActive(true);
            txtWaitingUpload.GetComponent<TextMeshProUGUI>().text = "<color=green>(Last Upload Succes)";
            // Only the file name goes to the server; it then broadcasts RpcOnNewMateri to all
            // observers.
            RpcNewFile(Path.GetFileName(selectedFilePath), base.LocalConnection);
            StartCoroutine(DownloadPDF());
            btnSelect.gameObject.SetActive(true);
            btnUpload.gameObject.SetActive(true);
            materiPanelHelper.EnableButton();
        }
        // Reached after both branches, so the request is disposed whether or not the upload
        // succeeded.
        www.Dispose();
    }


    [ObserversRpc]
    void RpcOnNewMateri()
    {
        uploadMateriPanelHelper.textCurentFileSelected.text = whiteboardName;
        // Each observer fetches the file named by the synced whiteboardName.
        StartCoroutine(DownloadPDF());
    }

    /// <summary>
    /// Only singleFile is used; files is ignored.
    /// </summary>
    public void onOpenFilesComplete(bool selected, string singleFile, string[] files)
    {
        Debug.Log("Opening");
        if (selected)
        {
            btnUpload.gameObject.SetActive(true);
            txtfilepath.GetComponent<TextMeshProUGUI>().text = singleFile;
            selectedFilePath = singleFile;
        }
    }


    public void StartInit()
    {
        StartCoroutine(InitWait());
    }

    IEnumerator InitWait()
    {
        // After ten seconds the client reads the synced whiteboardName to decide between
        // downloading and the placeholder.
        yield return new WaitForSeconds(10f);
        if (IsClient)
        {
            if (!whiteboardName.Equals(""))
            {
                uploadMateriPanelHelper.textCurentFile.text = "Curent Class Learning Material:" + whiteboardName;
                StartCoroutine(DownloadPDF());
            }
            else
            {
                papanRenderer.GetComponent<MeshRenderer>().material.mainTexture = noMateriTexture;
                papanPanelImg.texture = noMateriTexture;
            }
        }
    }

    IEnumerator DownloadPDF()
    {
       

        // The mesh shows the downloading texture at once; the UI image switches only after the
        // two-second wait.
        papanRenderer.GetComponent<MeshRenderer>().material.mainTexture = downloadingTexture;

        yield return new WaitForSeconds(2);
        
        
        // Path.GetFileName drops directory parts, e.g. "a/b/x.pdf" becomes "x.pdf".
        var url = "https://classroom.example/uploads/materi/" + Path.GetFileName(whiteboardName);
        papanPanelImg.texture = downloadingTexture;
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.Send();

            if(www.isNetworkError || www.isHttpError) {
                Debug.Log(www.error);
                // A failed download leaves the no-material texture on both displays.
                papanRenderer.GetComponent<MeshRenderer>().material.mainTexture = noMateriTexture;
                papanPanelImg.texture = noMateriTexture;
            }
            else {
                pdfDocument = new PDFDocument(www.downloadHandler.data);
                Debug.Log("Download PDF Complete");
                uploadMateriPanelHelper.textCurentFile.text = "Curent Class Learning Material:" + whiteboardName;
                // The server accepts this count only if this client passes the role check.
                RpcSetPageMax(pdfDocument.GetPageCount(), base.LocalConnection);

                // Rendering is deferred to UpdateDisplayPdf rather than done here.
                StartCoroutine(UpdateDisplayPdf());
            }
        }
    }

    IEnumerator UpdateDisplayPdf()
    {
        // Waits five seconds, then rebuilds the renderer before rendering CurentPage.
        yield return new WaitForSeconds(5);
        if (pdfDocument.IsValid)
        {
            Debug.Log("Displaying PDF");

            int pageCount = pdfDocument.GetPageCount();
            Pdfrenderer.Dispose();
            Pdfrenderer = new PDFRenderer();
            Destroy(tex);
            tex = Pdfrenderer.RenderPageToTexture(pdfDocument.GetPage(CurentPage), 1920, 1080);

            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;
            tex.anisoLevel = 0;

            papanRenderer.GetComponent<MeshRenderer>().material.mainTexture = tex;
            papanPanelImg.texture = tex;
        }
        else
        {
            Debug.Log("Pdf document Not Valid");
        }
    }

    void Start()
    {
  

        // Only clients subscribe to the file browser and start the initial load.
        if (IsClient)
        {
            Crosstales.FB.FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
            StartInit();
        }
    }
    
    public void ResetOP()
    {
   
        Debug.Log("Reseting Instance");
       
        // Removes the subscription made in Start; nothing else in this class removes it.
        Crosstales.FB.FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
    }

    


}
