/*
 * Posts the banner id to statusurl and passes the parsed result and this banner to the helper.
 * Only when the status is "Online" does it show the first child and download the banner image into
 * the mesh material and/or the RawImage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class DynamicBanner : MonoBehaviour
{
    public string statusurl= "https://banners.example/an/getstatus.php";
    public string id;
    public MeshRenderer meshRenderer;
    public RawImage rawImage;

    public DynamicBannerHelper dynamicBannerHelper;
    // Start is called before the first frame update
    void Start()
    {
            // Hidden until the status check reports the banner online.
            transform.GetChild(0).gameObject.SetActive(false);
        StartCoroutine(CheckOnlineStatus());
    }

    IEnumerator CheckOnlineStatus()
    {
        Debug.Log("satatata");
        WWWForm form = new WWWForm();
        // The id is the only form field sent; it also forms the image file name below.
        form.AddField("id", id);

        UnityWebRequest www = UnityWebRequest.Post(statusurl, form);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
        {
            Debug.LogError("Error: " + www.error);
        }
        else
        {
            BannerWebData status = JsonUtility.FromJson<BannerWebData>(www.downloadHandler.text);
            // The helper gets the data and this banner even when the banner is offline, so
            // OpenBannerImage can still run without a downloaded image.
            dynamicBannerHelper.bannerWebData = status;
            dynamicBannerHelper.banner = this;
            if (status.status.Equals("Online") || status.status== "Online")
            {
                transform.GetChild(0).gameObject.SetActive(true);
                StartCoroutine(DownloadImage());
            }
            else
            {
                Debug.Log("ofline");
            }
           
        }
        www.Dispose();
    }
    IEnumerator DownloadImage()
    {
        // The image path is built from the id; for example, id "3" requests banner3.png.
        UnityWebRequest www = UnityWebRequestTexture.GetTexture("https://banners.example/an/images/banner" + id + ".png");

        yield return www.SendWebRequest();

        if (www.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("Gagal mengunduh gambar: " + www.error);
        }
        else
        {
            Texture2D downloadedTexture = DownloadHandlerTexture.GetContent(www);
            // Tampilkan gambar di objek 3D atau di elemen UI (RawImage)
            if (meshRenderer != null)
            {
                // Both targets are set when both are assigned.
                meshRenderer.material.mainTexture = downloadedTexture;
            }

            if (rawImage != null)
            {
                rawImage.texture= downloadedTexture;
            }
        }
        www.Dispose();
    }
}
