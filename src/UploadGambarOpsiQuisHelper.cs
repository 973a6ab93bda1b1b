/*
 * Lets a user pick an image for one quiz answer option and uploads it with the question id, the
 * owner id from PlayerPrefs and the option label. OpenFileDialog records the target button and
 * question. It then picks a file through NativeFilePicker on an Android device or through a
 * FileBrowser dialog elsewhere. Both paths set selectedFilePath and call OnGetPath, which starts
 * the UploadFile coroutine. That coroutine shows a loading indicator, posts a multipart form and
 * reports the JSON result in a popup. On success it notifies the button, and in every case it
 * finally clears the option and unsubscribes from FileBrowser.
 */
using UnityEngine;
using Crosstales.FB;
using UnityEngine.Networking;
using System.IO;
using System.Collections;

public class UploadGambarOpsiQuisHelper : MonoBehaviour
{
    /// <summary>
    /// This extension filter is used only by the desktop dialog, and its entries are written
    /// without dots.
    /// </summary>
    private string[] extensions = new[] { "jpg", "jpeg", "png" };

    public string selectedFilePath;
    public string soalquisID;
    /// <summary>
    /// The option is kept here because the FileBrowser callback does not receive it; UploadFile
    /// resets it to null.
    /// </summary>
    private string selectedOpsi;

    private ButtonOpsiImageQuizManageHelper buttonOpsi;


    public void OpenFileDialog(string soalquisID , string opsi, ButtonOpsiImageQuizManageHelper buttonOpsi)
    {
        this.buttonOpsi = buttonOpsi;

        Debug.Log("selected:" + soalquisID);

        // Removing the handler before adding it keeps a single subscription for this instance,
        // even when the dialog is opened repeatedly.
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
        this.soalquisID = soalquisID;
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            OpenFileAndroid(opsi);
            selectedOpsi = opsi;
        }
        else
        {
            OpenFileMacWindows(opsi);
            selectedOpsi= opsi;
        }
    }

    void OpenFileMacWindows(string opsi)
    {
        FileBrowser.Instance.OpenSingleFile("Pilih Gambar Untuk Opsi " + opsi , "", "", extensions);
        Debug.Log("Opening");
    }
    void OpenFileAndroid(string opsi)
    {


        if (NativeFilePicker.CheckPermission(true) == NativeFilePicker.Permission.Denied)
        {
            NativeFilePicker.RequestPermission(true);
        }

        string[] fileTypes = new string[] { "image/*" };
        NativeFilePicker.Permission permission = NativeFilePicker.PickFile((path) =>
        {
            // A null path means the picker was closed without a choice, and nothing is uploaded.
            if (path == null)
            {
                Debug.Log("Operation cancelled");
            }
            else
            {
                selectedFilePath = path;
                OnGetPath(opsi);
            } }, fileTypes);

        Debug.Log("Permission result: " + permission);
    }

    public void onOpenFilesComplete(bool selected, string singleFile, string[] files)
    {
        // A false value means the dialog was cancelled, and the stored option stays set until the
        // next call replaces it.
        if (selected)
        {

            selectedFilePath = singleFile;
            OnGetPath(selectedOpsi);
        }
    }

    public void OnGetPath(string opsi)
    {
        StartCoroutine(UploadFile(opsi));
    }


    private IEnumerator UploadFile(string opsi)
    {
        string contentType;
        // GetExtension keeps the dot and ToLower makes the match case-insensitive. For example,
        // photo.PNG gives .png and then image/png, while any unlisted extension falls back to the
        // generic binary type.
        string extension = Path.GetExtension(selectedFilePath).ToLower();

        switch (extension)
        {
            case ".jpg":
            case ".jpeg":
                contentType = "image/jpeg";
                break;
            case ".png":
                contentType = "image/png";
                break;
            case ".gif":
                contentType = "image/gif";
                break;
            case ".bmp":
                contentType = "image/bmp";
                break;
            default:
                contentType = "application/octet-stream";
                break;
        }

        LoadingApi.instace.showLoading();

        string url = AuthManager.instance.domainSetting.ApiBase + "uploadimageoptionquis.php";
        string filename = Path.GetFileName(selectedFilePath);

        // Create form data and add necessary fields
        WWWForm form = new WWWForm();
        form.AddField("id", soalquisID);
        // GetString returns the null default when no id key has been saved.
        form.AddField("id_owner", PlayerPrefs.GetString("id", null));
        form.AddField("opsi", opsi);
        // The whole file is read into memory before the request is built.
        form.AddBinaryData("file", File.ReadAllBytes(selectedFilePath), filename, contentType);

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Error: {www.error}");
            }
            else
            {
                UploadResponse response = JsonUtility.FromJson<UploadResponse>(www.downloadHandler.text);

                // Only the exact string failed counts as failure; any other result is treated as
                // success, and its message is passed to the button.
                if (response.result == "failed")
                {
                    Debug.LogWarning("Upload gagal: " + response.message);
                    NotificationSystem.instance.ShowPopUpDialog("Upload Gagal", response.message);
                }
                else
                {
                    NotificationSystem.instance.ShowPopUpDialog("Sukses Upload Gambar Opsi " + opsi, "Gambar Opsi " + opsi + " Berhasil diupload!");
                    Debug.Log(response.message);
                    buttonOpsi.OnDoneUploadGambar(response.message);
                }
            }
        }

        // This cleanup runs after both success and failure, so the loading overlay is hidden in
        // either case.
        selectedOpsi = null;
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        LoadingApi.instace.DisableLoading();
    }
    [System.Serializable]
    public class UploadResponse
    {
        public string result;
        public string message;
    }
}
