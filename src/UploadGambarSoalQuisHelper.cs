/*
 * Lets the user pick a JPEG or PNG image and uploads it as the picture of one quiz question.
 * OpenFileDialog stores the question id, then opens either the Android native picker or the
 * desktop file browser. Either picker's result sets selectedFilePath and calls OnGetPath, which
 * starts the UploadFile coroutine. The coroutine posts the file together with both ids, and on
 * success it refreshes the ManageQuisManager on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.IO;
using System;
using Crosstales.FB;


public class UploadGambarSoalQuisHelper : MonoBehaviour
{
    /// <summary>
    /// Set by a picker callback just before OnGetPath runs. UploadFile reads it, so it must name a
    /// readable file.
    /// </summary>
    public string selectedFilePath;
    /// <summary>
    /// Copied from OpenFileDialog's argument and sent as the form's "id" field.
    /// </summary>
    public string soalquisID;
    public void OpenFileDialog(string soalquisID)
    {
        Debug.Log("selected:" + soalquisID);
        // The desktop dialog reports its result only through this event. It is unsubscribed when
        // the dialog answers, picked or cancelled.
        FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
        this.soalquisID = soalquisID;

        // The native picker is used only in an Android player; the editor and desktop builds use
        // the file browser.
        if (Application.platform == RuntimePlatform.Android && Application.isEditor == false)
        {
            OpenFileAndroid();
        }
        else
        {
            OpenFileMacWindows();
        }
    }

    private string[] extensions = new string[] { "jpg", "jpeg", "png" };

    private void OpenFileMacWindows()
    {
        FileBrowser.Instance.OpenSingleFile("Pilih Gambar Untuk Soal", "", "", extensions);
        Debug.Log("Opening");
    }
    private void OpenFileAndroid()
    {
        string fileType = "image/*";

        // Permission is requested only when it is reported as denied, and the pick is attempted
        // right after in either case.
        if (NativeFilePicker.CheckPermission(true) == NativeFilePicker.Permission.Denied)
        {
            NativeFilePicker.RequestPermission(true);
        }
        var permission = NativeFilePicker.PickFile((path) =>
        {
            // A null path means the user cancelled, so nothing is uploaded.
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
        // Determine content type
        string contentType;
        // The match ignores case, so "Photo.JPG" gives ".jpg" and image/jpeg. Any unlisted
        // extension is sent as application/octet-stream.
        switch (Path.GetExtension(selectedFilePath).ToLower())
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
        string apiUrl = AuthManager.instance.domainSetting.ApiBase + "uploadimagequis.php";


        string filename = Path.GetFileName(selectedFilePath);

        WWWForm form = new WWWForm();
        form.AddField("id", soalquisID);
        form.AddField("id_owner", PlayerPrefs.GetString("id", null));
        // The whole file is read into memory before the request is sent.
        form.AddBinaryData("file", File.ReadAllBytes(selectedFilePath), filename, contentType);

        UnityWebRequest www = UnityWebRequest.Post(apiUrl, form);

        yield return www.SendWebRequest();

        // A failed request is only logged, and no popup or refresh follows.
        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Error: " + www.error);
        }
        else
        {
            NotificationSystem.instance.ShowPopUpDialog("Sukses Upload Gambar Soal", "Gambar Pada Soal telah diupdate!");
            this.GetComponent<ManageQuisManager>().RefreshManageQuis();
        }
        // Removing a handler that the callback has already removed does nothing, so this line is
        // harmless after a desktop pick.
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        www.Dispose();
        // The loading overlay is hidden after both success and failure.
        LoadingApi.instace.DisableLoading();
    }
}
