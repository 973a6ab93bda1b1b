/*
 * Fetches update information once when the object wakes and, on Android only, shows or hides every
 * object in effectedObjects by comparing the installed Android version with the one the server
 * reports. On other platforms the objects are left as they are.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using System.Collections.Generic;

public class ProductionChecker : MonoBehaviour
{
    public List<GameObject> effectedObjects;
    /// <summary>
    /// Shape of the JSON reply; JsonUtility fills these fields by matching their names to the JSON
    /// keys.
    /// </summary>
    [System.Serializable]
    public class UpdateData
    {
        public string RealGamePCVersion;
        public string RealGameAndroidVersion;
        public string AndroidLink;
        public string PcLink;
    }
    private void Awake()
    {
        StartCoroutine(CheckForUpdate());
    }
    IEnumerator CheckForUpdate()
    {
        using UnityWebRequest request = UnityWebRequest.Get(GameVersion.chekUpdateUrl);
        yield return request.SendWebRequest();

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.LogError("Error fetching update information: " + request.error);
        }
        else
        {
            UpdateData updateData = JsonUtility.FromJson<UpdateData>(request.downloadHandler.text);
            if (Application.platform == RuntimePlatform.Android)
            {
                // Hides the objects only when the installed version is strictly newer, e.g. 1.3.0
                // against a reported 1.2.9; an equal 1.2.9 shows them.
                if (GameVersion.currentGameAndroidVersion > new System.Version(updateData.RealGameAndroidVersion))
                {
                    foreach (var item in effectedObjects)
                    {
                        item.gameObject.SetActive(false);
                    }
                }
                else
                {
                    foreach (var item in effectedObjects)
                    {
                        item.gameObject.SetActive(true);
                    }
                }
            }
        }
    }

}
