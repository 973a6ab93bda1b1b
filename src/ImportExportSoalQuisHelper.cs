/*
 * Exports the current quiz's questions to a local JSON file, and imports a chosen JSON file by
 * uploading it to the server. In both flows a handler is subscribed to a FileBrowser event before
 * the dialog opens and unsubscribed inside the handler, so it runs once per dialog. Export copies
 * the questions from the sibling ManageQuisManager into ListSoalQuisResponse and serialises that
 * object. Import records the quiz ID and the file path, then posts the file together with the quiz
 * and user IDs, shows the server's reply and refreshes the quiz list.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Crosstales.FB;
using UnityEngine.Networking;
using System.Text;
using static ListSoalQuisResponse;
public class ImportExportSoalQuisHelper : MonoBehaviour
{
    /// <summary>
    /// Serialised as the whole export; only its questions field is replaced before writing, and its
    /// other fields keep their inspector values.
    /// </summary>
    public ListSoalQuisResponse ListSoalQuisResponse;
    public string quisId;
    public string selectedFilePath;
    public void OpenExportSoalJawaban()
    {
        FileBrowser.Instance.OnSaveFileComplete += onSaveFileComplete;
        FileBrowser.Instance.SaveFile("soal&jawaban","json");
    }

    public void onSaveFileComplete(bool selected, string path)
    {
        FileBrowser.Instance.OnSaveFileComplete -= onSaveFileComplete;
        if (selected)
        {
            ListSoalQuisResponse.questions = GetComponent<ManageQuisManager>().currentdetailQuisResponse.questions;
            string json = JsonUtility.ToJson(ListSoalQuisResponse);
            File.WriteAllText(path, json);
            NotificationSystem.instance.ShowPopUpDialog("Soal Berhasil Di Export", "Soal Sudah Di Export Ke "+path);
        }
    }

    public void OpenImportSoalJawaban()
    {
        FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
        // The quiz ID is captured when the dialog opens, so the upload targets the quiz that was
        // selected at that moment.
        quisId = GetComponent<ManageQuisManager>().currentQuisID;
        FileBrowser.Instance.OpenSingleFile("Pilih File Untuk Import","","",new[]{"json"});
    }

    public void onOpenFilesComplete(bool selected,string singleFile,string[] files)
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
        StartCoroutine(UploadExporSoalJawabanQuis());
    }



    /// <summary>
    /// Matches the server's JSON reply; result and message become the popup's title and body.
    /// </summary>
    [System.Serializable]
    public class UploadResponse
    {
        public string result;
        public string message;
    }
    
    IEnumerator UploadExporSoalJawabanQuis()
    {
        LoadingApi.instace.showLoading();
        string serverUrl = AuthManager.instance.domainSetting.ApiBase+"uploadexportsoal.php";
    
        // Read file as bytes
        string fileName = Path.GetFileName(selectedFilePath);
        WWWForm form = new WWWForm();
        form.AddField("id_quis", quisId);
        // Uses null as the default when no "id" key is stored.
        form.AddField("id_user",PlayerPrefs.GetString("id", null));
        // The whole file is read into memory here, and a read error throws before any request is
        // sent.
        form.AddBinaryData("file", File.ReadAllBytes(selectedFilePath), fileName);

        UnityWebRequest www = UnityWebRequest.Post(serverUrl, form);
        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            NotificationSystem.instance.ShowPopUpDialog("Error Saat Import Soal", "Coba Lagi Dan Coba Cek Koneksi! Error: " + www.error);
        }
        else
        {
            // Parse response JSON
            string jsonResponse = www.downloadHandler.text;
            Debug.Log("Response: " + jsonResponse);

            UploadResponse response = JsonUtility.FromJson<UploadResponse>(jsonResponse);
            // The generic success message is shown only when parsing produces no object.
            if (response != null)
            {
                NotificationSystem.instance.ShowPopUpDialog(response.result, response.message);
            }
            else
            {
                
                NotificationSystem.instance.ShowPopUpDialog("Sukses Import Soal Dan Jawaban", "Soal Dan Jawaban Berhasil Di Import!");
            }
            GetComponent<ManageQuisManager>().RefreshManageQuis();
        }
        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;
        // Releases the request's native resources after its result and text have been read.
        www.Dispose();
        LoadingApi.instace.DisableLoading();
    }



}
