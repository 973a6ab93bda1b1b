/*
 * Lets the user pick a CSV file, reads the second column of every row after the header as
 * usernames, and posts them to the server to add them all to the currently selected class. On
 * Android devices the native picker's callback calls OnGetPath directly. Elsewhere BatchAdd
 * subscribes onOpenFilesComplete before opening the dialog, and that handler calls OnGetPath once
 * a file is chosen. selectedFilePath and usernames carry the state between steps. On success the
 * class's student list is reloaded through the KelasManager on the same GameObject.
 */
using Crosstales.FB;
using Proyecto26;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BatchAddMuridHelper : MonoBehaviour
{

    /// <summary>
    /// Filter for the desktop file dialog, so it offers only .csv files.
    /// </summary>
    private string[] extensions = { "csv" };


    public string selectedFilePath;
    public List<string> usernames = new List<string>();

    public void BatchAdd()
    {
        // The handler is subscribed before the dialog opens and removed when the dialog answers,
        // picked or cancelled.
        FileBrowser.Instance.OnOpenFilesComplete += onOpenFilesComplete;
        OpenFile();
    }



    /// <summary>
    /// The native picker is used only on a real Android device; the editor uses the desktop dialog
    /// even with an Android build target.
    /// </summary>
    public void OpenFile()
    {
        if (Application.platform == RuntimePlatform.Android && !Application.isEditor)
        {
            OpenFileAndroid();
        }
        else
        {
            OpenFileMacWindows();
        }
    }


    void OpenFileMacWindows()
    {
        // The chosen path arrives only through the OnOpenFilesComplete event, so this needs the
        // subscription made in BatchAdd; calling OpenFile directly on desktop leaves nothing to
        // handle the result.
        FileBrowser.Instance.OpenSingleFile("Select Class Material", "", "", extensions);
        Debug.Log("Opening");
    }

    void OpenFileAndroid()
    {
        // check for permission
        NativeFilePicker.Permission permission = NativeFilePicker.CheckPermission(true);
        // If permission is denied, it is requested before the picker is opened.
        if (permission == NativeFilePicker.Permission.Denied)
            NativeFilePicker.RequestPermission(true);

        string[] fileTypes = new string[] { "text/csv", "text/comma-separated-values" };
        // The callback gets a null path when the user cancels, and only a real path goes on to
        // OnGetPath. PickFile's own return value is only logged.
        var pickPermission = NativeFilePicker.PickFile((path) =>
        {
            if (path == null)
                Debug.Log("Operation cancelled");
            else
            {
                selectedFilePath = path;
                Debug.Log("Picked file: " + path);


                OnGetPath();

            }

        }, fileTypes);


        Debug.Log("Permission result: " + pickPermission);

    }





    /// <summary>
    /// On cancel, selected is false and nothing else runs. On a pick, singleFile holds the chosen
    /// path.
    /// </summary>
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
        // Column index 1 is the second column. For example, the row 3,"budi",x yields budi.
        usernames = ExtractFieldFromCsvFile(selectedFilePath,1);

        string usernameList = "";
        // Each name is followed by '#', so ["ani","budi"] becomes "ani#budi#" with a trailing
        // separator. An empty list still sends a request with an empty usernameList.
        for(int i = 0; i < usernames.Count; i++)
        {
            usernameList +=  usernames[i]+"#";
        }

        Debug.Log(usernameList);
        LoadingApi.instace.showLoading();

        RequestHelper currentRequest;
        // The class id comes from KelasManager.idkelasTemp at its selectedID, so a KelasManager
        // must sit on this GameObject with a class selected.
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "batchaddmuridkelas.php",
            SimpleForm = new Dictionary<string, string> {
        {"id_kelas", gameObject.GetComponent<KelasManager>().idkelasTemp[gameObject.GetComponent<KelasManager>().selectedID].ToString() },
        {"id_user", PlayerPrefs.GetString("id") },
        { "usernameList", usernameList }

      }
        };
        // On success the popup is shown, loading is hidden and the student list is refreshed. On
        // error the loading overlay is only hidden and the error logged.
        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
           {
               Debug.Log("asd");
               NotificationSystem.instance.ShowPopUpDialog("Sukses Batch Add Murid", "Beberapa murid telah ditambahkan ke kelas!");
               LoadingApi.instace.DisableLoading();
               gameObject.GetComponent<KelasManager>().GetManageMurid();
           })
           .Catch(err =>
           {
               Debug.LogError("eror create keas:" + err);
               LoadingApi.instace.DisableLoading();
           });

        FileBrowser.Instance.OnOpenFilesComplete -= onOpenFilesComplete;

    }




    /// <summary>
    /// Any exception, such as a missing file or a null path, is logged, and the rows read before it
    /// are returned, possibly an empty list.
    /// </summary>
    static List<string> ExtractFieldFromCsvFile(string filePath, int fieldIndex)
    {
        List<string> extractedFields = new List<string>();

        try
        {
            // Open the file for reading
            using (StreamReader reader = new StreamReader(filePath))
            {
                string line;
                // The first line is treated as a header and dropped even if it holds data.
                bool firstLine = true;

                // Read the file line by line
                while ((line = reader.ReadLine()) != null)
                {
                    // Skip the first line
                    if (firstLine)
                    {
                        firstLine = false;
                        continue;
                    }

                    // Split the line into fields using the comma as a delimiter
                    string[] fields = line.Split(',');

                    // Check if the specified field index is within the bounds of the array
                    if (fields.Length > fieldIndex)
                    {
                        // Extract the specified field, excluding double quotes at the beginning and end
                        string fieldValue = fields[fieldIndex].Trim('"');

                        // Add the extracted field to the list
                        extractedFields.Add(fieldValue);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Debug.Log("Error reading CSV file: " + ex.Message);
        }

        return extractedFields;
    }



}
