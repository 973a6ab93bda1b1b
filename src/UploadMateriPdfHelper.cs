/*
 * Lets the user pick a PDF and uploads it as the material file of one module. OpenFileDialog
 * records the module id and opens the Android native picker or the desktop file browser. The
 * chosen path goes into selectedFilePath, and OnGetPath starts the UploadFile coroutine. That
 * coroutine posts the module id, the stored owner id and the file, and on success it shows a popup
 * and reopens module management through KelasManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using Crosstales.FB;

public class UploadMateriPdfHelper : MonoBehaviour
{
    public string selectedFilePath;
    /// <summary>
    /// Set in OpenFileDialog and sent as the form's "id" field.
    /// </summary>
    public string modulID;
    // Start is called before the first frame update
    void Start()
    {

    }

    private void OnDestroy()
    {

    }

    public void OpenFileDialog(string modulID)
    {
        // The desktop dialog reports only through this event. It is unsubscribed when the dialog
        // answers, picked or cancelled.
        FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
        this.modulID = modulID;

        // The native picker is used only in an Android player, not in the editor.
        if (Application.platform == RuntimePlatform.Android && Application.isEditor == false)
        {
            OpenFileAndroid();
        }
        else
        {
            OpenFileMacWindows();
        }
    }

    private string[] extensions = new string[] { "pdf" };

    private void OpenFileMacWindows()
    {
        FileBrowser.Instance.OpenSingleFile("Select Class Material", "", "", extensions);
        Debug.Log("Opening");
    }
    private void OpenFileAndroid()
    {
        string fileType = "application/pdf";

        if (NativeFilePicker.CheckPermission(true) == NativeFilePicker.Permission.Denied)
        {
            NativeFilePicker.RequestPermission(true);
        }
        // The callback receives null when the user cancels, and only a real path starts the
        // upload.
        var permission = NativeFilePicker.PickFile((path) =>
        {
            if (path == null)
            {
                Debug.Log("Operation cancelled");
            }
            else
            {
                selectedFilePath = path;
                OnGetPath();
            }
        }, new string[] { fileType });


        Debug.Log("Permission result: " + permission);
    }
    public void onOpenFilesComplete(bool selected, string singleFile, string[] files)
    {
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        if (selected)
        {
            selectedFilePath = singleFile;
            OnGetPath();
        }
    }
    public void OnGetPath()
    {
        StartCoroutine(UploadFile());
    }

    IEnumerator UploadFile()
    {
        LoadingApi.instace.showLoading();
        string apiUrl = AuthManager.instance.domainSetting.ApiBase + "uploadmateripdf.php";


        string filename = Path.GetFileName(selectedFilePath);

        WWWForm form = new WWWForm();
        form.AddField("id", modulID);
        // The owner id is taken from the stored "id" preference.
        form.AddField("id_owner", PlayerPrefs.GetString("id", null));
        // The content type is always application/pdf, whatever the file's extension.
        form.AddBinaryData("file", File.ReadAllBytes(selectedFilePath), filename, "application/pdf");

        UnityWebRequest www = UnityWebRequest.Post(apiUrl, form);

        yield return www.SendWebRequest();

        // On failure the error is only logged, and the module view is not reopened.
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Error: " + www.error);
        }
        else
        {
            NotificationSystem.instance.ShowPopUpDialog("Sukses Upload PDF", "File Materi PDF di Modul telah diupdate!");
            KelasManager.instance.DoOpenManageModul();
        }
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        www.Dispose();
        // The overlay is hidden after both success and failure.
        LoadingApi.instace.DisableLoading();
    }
}
