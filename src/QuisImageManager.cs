using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class QuisImageManager : MonoBehaviour
{
    public string link;
    public Texture loadingTexture;  // Texture saat loading
    public Texture ErrorTexture;  // Texture saat gagal
    public bool lastfail;
    public int maxWidth = 700;  // Lebar maksimum yang diizinkan
    public int maxHeight = 200;  // Tinggi maksimum yang diizinkan
    public bool useImageHeight = true;  // Apakah menggunakan tinggi asli gambar atau maksimum

    public void StartDownload()
    {
        Invoke("StartDownloadWait", 0.5f);
    }

    public void StartDownloadWait()
    {
        name = "this have image";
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
        lastfail = false;
        if (string.IsNullOrEmpty(link)) yield break;

        string url = AuthManager.instance.domainSetting.BucketBase + link;
        using (WWW www = new WWW(url))
        {
            // Mengatur loading texture
            RawImage raw = GetComponent<RawImage>();
            raw.texture = loadingTexture;

            // Menunggu hingga gambar selesai diunduh
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                raw.texture = ErrorTexture;
                lastfail = true;
                yield break;
            }

            Texture2D texture = www.texture;
            if (texture == null)
            {
                lastfail = true;
                raw.texture = ErrorTexture;
                yield break;
            }

            // Mengatur texture pada RawImage
            raw.texture = texture;

            // Mengatur ukuran gambar
            LayoutElement layoutElement = GetComponent<LayoutElement>();

            // Mengatur lebar gambar agar tidak lebih dari maxWidth
            int targetWidth = texture.width > maxWidth ? maxWidth : texture.width;
            layoutElement.preferredWidth = targetWidth;

            // Mengatur tinggi gambar sesuai yang diinginkan
            if (useImageHeight)
            {
                layoutElement.preferredHeight = texture.height;
            }
            else
            {
                layoutElement.preferredHeight = maxHeight;
            }

            // Mendapatkan VerticalLayoutGroup dari induk induk dan refresh layout
            StartCoroutine(RefreshLayout());
        }
    }

    private IEnumerator RefreshLayout()
    {
        // Refresh VerticalLayoutGroup induk
        VerticalLayoutGroup verticalLayoutGroup = transform.parent.parent.GetComponent<VerticalLayoutGroup>();

        // Menonaktifkan dan mengaktifkan VerticalLayoutGroup untuk refresh layout
        verticalLayoutGroup.enabled = false;
        yield return new WaitForSeconds(0.2f);  // Jeda sebentar agar layout di-refresh dengan benar
        verticalLayoutGroup.enabled = true;
    }
}
