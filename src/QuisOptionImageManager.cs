/*
 * Loads one answer-option image from the bucket into this object's RawImage, showing the loading
 * texture while the request runs and then either the picture or the error texture. lastfail
 * records a failure so RetyDownload fetches again only after one.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuisOptionImageManager : MonoBehaviour
{
    public string link;
    public Texture loadingTexture;  // Texture saat loading
    public Texture ErrorTexture;  // Texture saat gagal
    public bool lastfail;

    public void StartDownload(string link)
    {
        this.link = link;
        // Invoke finds StartDownloadWait by name half a second later, so renaming that method
        // breaks the call without a compile error.
        Invoke("StartDownloadWait", 0.5f);
    }

    public void StartDownloadWait()
    {
        name = "this have image";
        Debug.Log("is active:" + gameObject.activeSelf);
        StartCoroutine(DownloadImage(link));
    }

    public void RetyDownload()
    {
        gameObject.SetActive(true);
        if (lastfail)
            StartCoroutine(DownloadImage(link));
    }

    private IEnumerator DownloadImage(string link)
    {
        // Cleared first so an empty link or a successful load leaves lastfail false.
        lastfail = false;
        if (string.IsNullOrEmpty(link))
        {
            Debug.LogWarning("Link kosong.");
            yield break;
        }

        string url = AuthManager.instance.domainSetting.BucketBase + link;
        using (WWW www = new WWW(url))
        {
            // Mengatur loading texture
            RawImage raw = GetComponent<RawImage>();
            raw.texture = loadingTexture;

            // Menunggu hingga gambar selesai diunduh
            yield return www;

            // Both a request error and a missing texture show ErrorTexture and set lastfail.
            if (!string.IsNullOrEmpty(www.error))
            {
                raw.texture = ErrorTexture;
                lastfail = true;
                Debug.LogError("Error downloading image: " + www.error);
                Debug.LogError(url);
                yield break;
            }

            Texture2D texture = www.texture;
            if (texture == null)
            {
                lastfail = true;
                raw.texture = ErrorTexture;
                Debug.LogError("Failed to create texture from downloaded image.");
                yield break;
            }

            // Mengatur texture pada RawImage
            raw.texture = texture;
        }
    }
}
