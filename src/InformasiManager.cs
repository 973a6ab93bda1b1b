/*
 * Fetches a list of information items from the server, shows each one as a text, date and image
 * row in a panel, and then polls for changes. Start waits seven seconds and calls
 * GetInformasiInit, which stores the response in informasiList, shows it and starts the polling
 * loop. In that loop GetInformasiBerkala fetches again every fifteen seconds and redraws only when
 * isNew finds different texts or image links. ShowData rebuilds the panel's rows on each call, and
 * DownloadImage caches each texture on its Informasi entry. A quick double press of I, or
 * OpenPanel, reopens the panel from the last stored list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Proyecto26;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// One item of the server's list. The texture is not part of the response; DownloadImage fills it
/// in later. A fresh poll response carries new objects whose textures are null, so their images are
/// downloaded again.
/// </summary>
[System.Serializable]
public class Informasi
{  
    public string id;
    public string text;
    public string linkfoto;
    public string datetimeadded;
    public Texture2D texture;
}

public class InformasiManager : MonoBehaviour
{ 
    /// <summary>
    /// The last list received. Update and OpenPanel read its data count, and each successful poll
    /// replaces it.
    /// </summary>
    public InformasiListResponse informasiList;
    public TextMeshProUGUI prefabText;
    public TextMeshProUGUI prefabdate;
    public RawImage prefabImage;
    public GameObject root;
    /// <summary>
    /// The text, date and image lists hold the clones created by the previous ShowData call, so the
    /// next call can destroy them before it builds new rows.
    /// </summary>
    public List<GameObject> textemp;
    public List<GameObject> datetemp;
    public List<GameObject> imagetemp;
    public GameObject panel;
    public float maxTimeBetweenPresses = 0.5f; // Maximum time between presses to count as double press
    int pressCount = 0;
    float lastPressTime = 0f;

    void Update()
    {
        // No input or UI work runs when Unity is in batch mode.
        if (Application.isBatchMode)
        {
            return;
        }

        // Check if the "I" key is pressed
        if (Input.GetKeyDown(KeyCode.I))
        {
            // Check if the time since the last key press is within the allowed time window
            if (Time.time - lastPressTime <= maxTimeBetweenPresses)
            {
                // Example: presses at 1.0 s and 1.3 s are 0.3 s apart, which is within 0.5, so the
                // count reaches 2 and the panel opens. A press at 1.0 s after one at 0.2 s resets
                // the count to 1.
                pressCount++;
            }
            else
            {
                pressCount = 1;
            }

            lastPressTime = Time.time;

            // Check if the "I" key is pressed twice in the allowed time window
            if (pressCount == 2)
            {
                if (informasiList.data.Count > 0)
                {
                    ShowData(informasiList);
                }
                // The reset to 0 means a third quick press only brings the count to 1, so two more
                // presses are needed to open the panel again.
                pressCount = 0;
            }
        }
    }

    public void OpenPanel()
    {
        if (informasiList.data.Count > 0)
        {
            ShowData(informasiList);
        }
    }


    void Start()
    {
        if (Application.isBatchMode)
        {
            return;
        }

        StartCoroutine(waitForStart());
    }
    IEnumerator waitForStart()
    {
        yield return new WaitForSeconds(7);

        GetInformasiInit();

    }

    public void OnGetInformasi(InformasiListResponse response)
    {
    }

    public void Close()
    {
        panel.gameObject.SetActive(false);
        // Hides the panel and hands player control back through GameManager.
        GameManager._instace.EnableControll();
    }

    public void ShowData(InformasiListResponse informasiListt)
    {

        // ShowData does nothing while player control is disabled or while the panel is already
        // open. A poll that finds new data during that time therefore does not redraw, but
        // informasiList is still replaced.
        if ( GameManager._instace._playerDisableControl) {
            return;
        }

        if (panel.activeSelf)
        {
            return;
        }
        panel.gameObject.SetActive(true);

        GameManager._instace.DisableLikeGalery();

        // The previous rows are destroyed and their lists cleared before new rows are added, so
        // repeated calls do not stack duplicate entries under root.
        foreach (var item in textemp)
        {
            Destroy(item);
        }

        textemp.Clear();

        foreach (var item in datetemp)
        {
            Destroy(item);
        }

        datetemp.Clear();


        foreach (var item in imagetemp)
        {
            Destroy(item);
        }

        imagetemp.Clear();

        foreach (Informasi informasi in informasiListt.data)
        {

            Debug.Log(informasi.text);

            //textTemp
            var text = Instantiate(prefabText.gameObject);

            text.GetComponent<TextMeshProUGUI>().text = informasi.text;
            // Passing false keeps the clone from keeping its world position, so it is laid out by
            // root's layout.
            text.transform.SetParent(root.transform, false);
            // Instantiate copies the template's active state, so each clone is switched on here.
            text.gameObject.SetActive(true);
            textemp.Add(text);

            //datetemp
            var date = Instantiate(prefabdate.gameObject);
            date.GetComponent<TextMeshProUGUI>().text = "Tanggal diterbitkan:" + informasi.datetimeadded;
            date.transform.SetParent(root.transform, false);
            date.gameObject.SetActive(true);
            datetemp.Add(date);

            //image
            var image = Instantiate(prefabImage.gameObject);
            // The image is filled in later by a coroutine on this manager. Until that coroutine
            // finishes, the RawImage keeps the template's texture and size.
            StartCoroutine(DownloadImage(informasi, image.GetComponent<RawImage>()));
            image.transform.SetParent(root.transform, false);
            image.gameObject.SetActive(true);
            imagetemp.Add(image);

        }

    }

    //GetInformasiBerkala


    IEnumerator GetInforBerkala()
    {
        yield return new WaitForSeconds(15);

        GetInformasiBerkala();
    }

    /// <summary>
    /// Posts the user id to the limited endpoint. On success it redraws if the list changed, stores
    /// the response and schedules the next poll in 15 seconds. On failure it calls itself again at
    /// once, without the 15-second wait.
    /// </summary>
    public void GetInformasiBerkala()
    {
        Debug.Log("geting informasi ber");
        var informasiRequ = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getallinformasilimit.php",
            SimpleForm = new Dictionary<string, string>
        {
            {"user_id", PlayerPrefs.GetString("id", null)},
        }
        };

        RestClient.Post<InformasiListResponse>(informasiRequ)
        .Then(res =>
        {


            // The arguments are passed as (new, stored), which is the reverse of the parameter
            // names. The comparison is symmetric, so the order does not change the result.
            if (isNew(res, informasiList))
            {
                ShowData(res);
            }

            // The response is stored even when nothing is shown, so the next poll compares against
            // it.
            informasiList = res;

            StartCoroutine(GetInforBerkala());
        }).Catch(err =>
        {
            Debug.Log("Error Getting informasi" + err.Message);
            GetInformasiBerkala();
        }
        );
    }

    public void GetInformasiInit()
    {
        Debug.Log("geting informasi");
        var informasiRequ = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + "getallinformasi.php",
            SimpleForm = new Dictionary<string, string>
        {
            {"user_id", PlayerPrefs.GetString("id", null)},
        }
        };

        RestClient.Post<InformasiListResponse>(informasiRequ)
        .Then(res =>
        {
            // Polling starts only when this first request succeeds. After a failure no poll loop
            // begins.
            informasiList = res;
            ShowData(res);
            StartCoroutine(GetInforBerkala());
        }).Catch(err =>
        {
            Debug.Log("Error Getting informasi" + err.Message);
        }
        );
    }

    /// <summary>
    /// Joins every item's text, and separately every item's image link, for each list and compares
    /// the joined strings. Ids and dates are not compared. Because the strings are joined without
    /// separators, texts "ab","c" and "a","bc" both become "abc" and count as unchanged.
    /// </summary>
    public bool isNew(InformasiListResponse old, InformasiListResponse newinfo)
    {
        string comparestringOld = "";
        string comparestringnew = "";

        foreach (var item in old.data)
        {
            comparestringOld = comparestringOld + item.text;
        }
        foreach (var item in newinfo.data)
        {
            comparestringnew = comparestringnew + item.text;
        }

        string linkold = "";
        string linknew = "";

        foreach (var item in old.data)
        {
            linkold = linkold + item.linkfoto;
        }
        foreach (var item in newinfo.data)
        {
            linknew = linknew + item.linkfoto;
        }
        Debug.Log(comparestringOld + ":" + comparestringnew);
        if (comparestringOld.Equals(comparestringnew) && linkold.Equals(linknew))
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Uses the cached texture when present. Otherwise it downloads BucketBase plus linkfoto,
    /// caches the result on the item and sizes the RawImage to the texture's pixel size.
    /// </summary>
    IEnumerator DownloadImage(Informasi info, RawImage rawImage)
    {

        if (info.texture == null)
        {
            string imageUrl = AuthManager.instance.domainSetting.BucketBase + info.linkfoto;

            using (WWW www = new WWW(imageUrl))
            {
                yield return www;

                if (string.IsNullOrEmpty(www.error))
                {
                    Texture2D downloadedTexture = www.texture;
                    rawImage.texture = downloadedTexture;
                    info.texture = downloadedTexture;
                    // Set the size of the RawImage to match the texture width and height
                    rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(downloadedTexture.width, downloadedTexture.height);
                }
                else
                {
                    // On a download error the image is sized to zero, so the row takes no space.
                    rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(0, 0);
                    Debug.LogError("Error downloading image: " + www.error);
                }
            }
        }
        else
        {
            rawImage.texture = info.texture;
            rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(info.texture.width, info.texture.height);
        }


    }
    /// <summary>
    /// Same caching as DownloadImage, but it uses UnityWebRequestTexture. After a fresh download it
    /// sets the texture without resizing, and on error it leaves the RawImage unchanged.
    /// </summary>
    IEnumerator DownloadAndSetImage(Informasi info, RawImage rawImage)
    {
        if (info.texture == null)
        {
            string imageUrl = AuthManager.instance.domainSetting.BucketBase + info.linkfoto;
            Debug.Log(imageUrl);
            UnityEngine.Networking.UnityWebRequest request = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(imageUrl);

            yield return request.SendWebRequest();

            if (request.result == UnityEngine.Networking.UnityWebRequest.Result.ConnectionError || request.result == UnityEngine.Networking.UnityWebRequest.Result.ProtocolError)
            {
                Debug.LogError("Error downloading image: " + request.error);
            }
            else
            {
                Debug.Log("oke");
                Texture2D downloadedTexture = UnityEngine.Networking.DownloadHandlerTexture.GetContent(request);
                info.texture = downloadedTexture;


                rawImage.texture = downloadedTexture; // downloadedTexture is the downloaded Texture object
            }
        }
        else
        {
            Debug.Log("already got");
            rawImage.texture = info.texture;
            rawImage.GetComponent<RectTransform>().sizeDelta = new Vector2(info.texture.width, info.texture.height);

        }

    }

}
