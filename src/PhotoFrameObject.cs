/*
 * Sets up a picture frame from an imageInfo record: fills labels and tooltip, activates the child
 * matching the image's orientation and puts the image on that child's renderer.
 * OpenFrameDetailPanel hands the same record to a FrameDetailManager found in the scene.
 */
using TMPro;
using UnityEngine;

public class PhotoFrameObject : MonoBehaviour
{
    public imageInfo imageDetail;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI creatorText;
    public Renderer targetRenderer;

    public void OpenFrameDetailPanel()
    {
        GameManager._instace.DisableLikeGalery();
        FindObjectOfType<FrameDetailManager>().OpenPanel(imageDetail);
    }

    void Start()
    {
        Init();
    }

    public void Init()
    {
        titleText.text = imageDetail.title;
        creatorText.text = imageDetail.creator;
        // Children 0 to 3 are hidden first, so only the child picked by image_orientation below
        // stays active.
        for (int a = 0; a < 4; a++)
        {
            transform.GetChild(a).gameObject.SetActive(false);
        }
        if (string.IsNullOrEmpty(imageDetail.creator))
        {
            // Without a creator, the panels three levels above each label are hidden and a generic
            // tooltip is used.
            titleText.transform.parent.parent.parent.gameObject.SetActive(false);
            creatorText.transform.parent.parent.parent.gameObject.SetActive(false);
            GetComponent<UIClickable3D>()._interactToolip = "Klik Untuk Interaksi";
        }
        else
        {
            GetComponent<UIClickable3D>()._interactToolip = imageDetail.title + "<br>" + imageDetail.creator;
        }
        // The orientation's enum value serves as a child index, so it must fall in 0 to 3.
        transform.GetChild((int)imageDetail.image_orientation).gameObject.SetActive(true);
        targetRenderer = transform.GetChild((int)imageDetail.image_orientation).GetChild(0).GetComponent<Renderer>();
        targetRenderer.material.mainTexture = imageDetail.image;
    }
}
