/*
 * Turns a banner's server data and current texture into a BannerInfo, opens it in the detail panel
 * and sets the link that the panel's link button opens.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class BannerWebData
{
    public string status;
    public string linkurl;
    public string orientation;
}



public class DynamicBannerHelper : MonoBehaviour
{
    public BannerWebData bannerWebData;
    public FrameDetailManager FrameDetailManager;
    [HideInInspector]
    public DynamicBanner banner;


    public void OpenBannerImage()
    {
        BannerInfo info = new BannerInfo();
        if (banner.meshRenderer != null)
        {
            info.image = banner.meshRenderer.material.mainTexture;
        }

        if (banner.rawImage != null)
        {
            // When both are assigned, the RawImage texture wins because it is read last.
            info.image = banner.rawImage.texture;
        }

        // Only the exact string "Landscape" gives landscape; anything else, including other
        // casings, gives portrait.
        if (bannerWebData.orientation.Equals("Landscape"))
        {
            info.image_orientation = ImageOrientation.landscape;
        }
        else
        {
            info.image_orientation = ImageOrientation.portait;
        }

            

        info.url = bannerWebData.linkurl;

        FrameDetailManager.OpenBannerPanel(info);
        FrameDetailManager.curentLink = info.url;
    }
}
