/*
 * Downloads version information when the component wakes and compares it with the built-in version
 * for the running platform. If the remote version is newer, it opens a popup whose button launches
 * the matching download link. GameVersion holds the local versions and the address to query.
 * UpdateChecker runs the request as a coroutine started in Awake and passes the parsed data to
 * ShowUpdatePopup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class GameVersion
{
    /// <summary>
    /// System.Version compares numerically part by part, so 1.3.0 is lower than 1.10.0, unlike a
    /// plain text comparison.
    /// </summary>
    public static System.Version currentGamePCVersion = new System.Version("1.3.0");
    public static System.Version currentGameAndroidVersion = new System.Version("1.3.0");
    public static string chekUpdateUrl = "https://updates.example/update2.html";
}

public class UpdateChecker : MonoBehaviour
{
    public GameObject updatePopup;

    [System.Serializable]
    public class UpdateData
    {
        /// <summary>
        /// These field names must match the response's JSON keys exactly, because JsonUtility maps
        /// fields by name.
        /// </summary>
        public string RealGamePCVersion;
        public string RealGameAndroidVersion;
        public string AndroidLink;
        public string PcLink;
    }

    public Button updateButton;
    public Text updateMessage;

    void Awake()
    {
        StartCoroutine(CheckForUpdate());
    }

    private IEnumerator CheckForUpdate()
    {
        using (UnityWebRequest www = UnityWebRequest.Get(GameVersion.chekUpdateUrl))
        {
            // Yielding suspends the coroutine until the request finishes; when it fails, only an
            // error is logged and no popup appears.
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.Success)
            {
                Debug.LogError($"Error fetching update information: {www.error}");
            }
            else
            {
                var jsonResult = www.downloadHandler.text;

                UpdateData updateData = JsonUtility.FromJson<UpdateData>(jsonResult);

                Debug.Log(updateData);

                Debug.Log(updateData.RealGameAndroidVersion);
                Debug.Log(updateData.RealGamePCVersion);

                // Check version and show update popup if necessary
                if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
                {
                    Debug.Log("Checking PC Ver");
                    // new System.Version throws on a null or malformed string, for example when
                    // the response lacks this key.
                    if (GameVersion.currentGamePCVersion < new System.Version(updateData.RealGamePCVersion))
                    {
                        ShowUpdatePopup(updateData);
                    }
                }
                else
                {
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        if (GameVersion.currentGameAndroidVersion < new System.Version(updateData.RealGameAndroidVersion))
                        {
                            ShowUpdatePopup(updateData);
                        }
                    }
                }
            }
        }
    }

    void ShowUpdatePopup(UpdateData updateData)
    {
        updatePopup.SetActive(true);

        // Only Windows and Android reach this call, so every caller other than Android gets the PC
        // link.
        string platformUrl = Application.platform == RuntimePlatform.Android ? updateData.AndroidLink : updateData.PcLink;

        // Each call adds another listener, and each listener captures the link chosen at the time
        // of that call.
        updateButton.onClick.AddListener(() => Application.OpenURL(platformUrl));
    }
}
