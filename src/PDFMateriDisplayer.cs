/*
 * Downloads a PDF from the bucket URL, shows its pages as textures on a RawImage, and posts an
 * attempt record to the API. LoadPDF starts the download coroutine and sends the attempt form
 * straight away, so the two run side by side. After a good download, DownloadPDF builds the
 * document, stores its page count in MaxPage and starts UpdateDisplayPdf, which draws CurentPage
 * at the page's own size. Next and Prev keep CurentPage within 0 to MaxPage - 1 and redraw it at
 * 1920x1080 through WaitPdfPage.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using Proyecto26;
using System.Collections.Generic;
public class PDFMateriDisplayer : MonoBehaviour
{
    public RawImage materiPanel;
    public Texture2D downloadingTexture;
    public Texture2D nomateritexture;
    public PDFDocument pdfDocument;
    private PDFRenderer Pdfrenderer = new PDFRenderer();
    Texture2D tex;
    public int CurentPage = 0;
    public int MaxPage;
    public KelasManager kelasManager;
    public void LoadPDF(string url)
    {
        StartCoroutine(DownloadPDF(url));
        // The attempt is posted without waiting for the download, so it is sent even when the
        // download later fails.
        DoAttemptMateri();
    }

    public void DoAttemptMateri()
    {

        Debug.Log("materikelas_id:" + kelasManager.Muridmaterikelas_idlast + " modulkelas_id:" + kelasManager.MuridModulIdlast + " user_id:" + PlayerPrefs.GetString("id"));
        LoadingApi.instace.showLoading();
        // The form fields are the last material and module ids held by kelasManager, plus the user
        // id stored in PlayerPrefs.
        RequestHelper currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "attemptmateripdf.php",
            SimpleForm = new Dictionary<string, string>()
                {
                    {"materikelas_id",kelasManager.Muridmaterikelas_idlast},
                    {"modulkelas_id",kelasManager.MuridModulIdlast},
                    {"user_id",PlayerPrefs.GetString("id")},
                }
        };

        // Both success and failure hide the loading overlay, and the response body is never read.
        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
            {
                LoadingApi.instace.DisableLoading();
                return;

            })
            .Catch(err =>
            {
                Debug.LogError("eror create keas:" + err);
                LoadingApi.instace.DisableLoading();
                return;

            });
    }
    IEnumerator DownloadPDF(string url)
    {
        // Resetting to the first page stops an index from an earlier, longer document from being
        // used on the new one.
        CurentPage = 0;
        LoadingApi.instace.showLoading();
        materiPanel.texture = downloadingTexture;
        // The downloading placeholder stays on screen for half a second before the request is
        // sent.
        yield return new WaitForSeconds(.5f);
        var pdfUrl = AuthManager.instance.domainSetting.BucketBase + url;
        Debug.Log(pdfUrl);
        using (UnityWebRequest www = UnityWebRequest.Get(pdfUrl))
        {
            yield return www.Send();

            if (www.isNetworkError || www.isHttpError)
            {
                Debug.Log(www.error);
                // On failure pdfDocument keeps its previous value, so Next and Prev can still
                // redraw the old document.
                materiPanel.texture = nomateritexture;
                LoadingApi.instace.DisableLoading();
            }
            else
            {
                pdfDocument = new PDFDocument(www.downloadHandler.data);
                Debug.Log("Download PDF Complete");
                // MaxPage is set only here, and Next uses it as its upper bound.
                SetPageMax(pdfDocument.GetPageCount());
                StartCoroutine(UpdateDisplayPdf());
                LoadingApi.instace.DisableLoading();
            }
        }
    }

    IEnumerator UpdateDisplayPdf()
    {
        yield return new WaitForSeconds(1);
        if (pdfDocument.IsValid)
        {
            Debug.Log("Displaying PDF");
            int pageCount = pdfDocument.GetPageCount();
            // A fresh renderer replaces the old one for each newly loaded document.
            Pdfrenderer.Dispose();
            Pdfrenderer = new PDFRenderer();
            // The page size is truncated to whole pixels, so a 595.2 by 841.8 page gives a 595x841
            // texture.
            float x = pdfDocument.GetPage(CurentPage).GetPageSize().x;
            float y = pdfDocument.GetPage(CurentPage).GetPageSize().y;
            // The previous page texture is destroyed before the new one is assigned, so only one
            // rendered page is kept alive.
            Destroy(tex);
            tex = Pdfrenderer.RenderPageToTexture(pdfDocument.GetPage(CurentPage), (int)x, (int)y);
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;
            tex.anisoLevel = 0;
            materiPanel.texture = tex;
        }
        else
        {
            Debug.Log("Pdf document Not Valid");
        }
    }
    void SetPageMax(int maxPage)
    {
        this.MaxPage = maxPage;
    }
    public void Next()
    {
        CurentPage += 1;
        // With MaxPage 5, moving on from page 4 gives 5, which is pulled back to 4. With MaxPage 0
        // the page stays at 0.
        if (CurentPage >= MaxPage)
            CurentPage = Mathf.Max(MaxPage - 1, 0);
        UpdatePage();

    }

    public void Prev()
    {
        CurentPage -= 1;
        if (CurentPage < 0)
            CurentPage = 0;
        UpdatePage();

    }

    void UpdatePage()
    {
        StartCoroutine(WaitPdfPage());
    }

    IEnumerator WaitPdfPage()
    {
        yield return new WaitForSeconds(.1f);
        // Next and Prev can be called before any document has loaded, which is why the null check
        // is needed.
        if (pdfDocument != null && pdfDocument.IsValid)
        {
            Destroy(tex);
            // Page changes render at a fixed 1920x1080, unlike the first render, which uses the
            // page's own size.
            tex = Pdfrenderer.RenderPageToTexture(pdfDocument.GetPage(CurentPage), 1920, 1080);
            Debug.Log("Update PDF Page:" + CurentPage);
            tex.wrapMode = TextureWrapMode.Clamp;
            tex.filterMode = FilterMode.Bilinear;
            tex.anisoLevel = 0;
            materiPanel.texture = tex;
        }
        else
        {
            Debug.Log("Pdf document Not Valid");
        }
    }
}
