/*
 * Shows a panel with a title and an image downloaded from the bucket base URL plus a relative
 * link. ShowImage stores the link and, half a second later, StartDownloadWait starts the download
 * coroutine. The RawImage first shows the loading texture, then either the downloaded texture or
 * the error texture. When a download fails, lastfail is set and the Button is made interactable,
 * so RetyDownload can start the same download again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Paroxe.PdfRenderer;
using TMPro;
public class ImageDisplayer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened instance.
    /// </summary>
    public static ImageDisplayer instace;
    public Texture loadingTexture;
    public Texture ErrorTexture;
    public GameObject myPanel;
    public RawImage myimage;
public TextMeshProUGUI myText;
    public bool lastfail;
    string tempUrl;
    private void Awake()
    {
        instace = this; 
    }
    private void OnDestroy()
    {
        instace = null;
    }

    public void ShowImage(string url,string title)
    {
        myPanel.gameObject.SetActive(true);
        myText.text = title;
        tempUrl = url;
        // Invoke finds the method by its name string, so renaming StartDownloadWait would stop
        // this delayed call without any compile error.
        Invoke("StartDownloadWait",0.5f);
    }

    public void StartDownloadWait()
    {
        name = "this have image";
        Debug.Log("is active:" + gameObject.activeSelf );
       StartCoroutine(DownloadImage(tempUrl));
    }

    public void RetyDownload()
    {
        if (lastfail)
        {
            // The button stays disabled while the retry runs and is enabled again only on a
            // failure path.
            GetComponent<Button>().interactable = false;
            StartCoroutine(DownloadImage(tempUrl));
        }
    }

    IEnumerator DownloadImage(string link)
    {
        lastfail = false;
Debug.Log("igot:"+link);
        // An empty link ends the download here with lastfail false and the current texture left
        // unchanged.
        if (string.IsNullOrEmpty(link))
        {
            Debug.LogWarning("Link kosong.");
            yield break;
        }
        string url = AuthManager.instance.domainSetting.BucketBase+link;
        // The using block disposes the WWW when the coroutine leaves it, including through either
        // yield break.
        using (WWW www = new WWW(url))
        {
           myimage.texture = loadingTexture;
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                myimage.texture = ErrorTexture;
                lastfail = true;
                GetComponent<Button>().interactable = true;
                Debug.LogError("Error downloading image: " + www.error);
                Debug.LogError(url);
                yield break;
            }
            Texture2D downloadedTexture = www.texture;
            if (downloadedTexture == null)
            {lastfail = true;
                myimage.texture = ErrorTexture;
                Debug.LogError("Failed to create texture from downloaded image.");
                GetComponent<Button>().interactable = true;
                yield break;
            }
            myimage.texture = downloadedTexture;
        }
    }


}
