/*
 * Shows an enlarged image in one of two child layouts: child 1 for banners and uncredited images,
 * child 0 for credited photos with a title and description. The orientation's integer value picks
 * which layout under that child is shown. While isOpen is set, Update scales the selected image by
 * that layout's slider. ClosePanel hides both children and gives control back.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class FrameDetailManager : MonoBehaviour
{
    public bool isOpen;
    [SerializeField] private Slider selectedSlider;
    [SerializeField] private RawImage selectedImage;
    [SerializeField] private TextMeshProUGUI selectedTitle, desc;
    [SerializeField] public string curentLink;
    public GameObject LinkButton;

    public void OpenBannerPanel(BannerInfo detail)
    {
        // The link button is shown only for a non-empty url.
        LinkButton.gameObject.SetActive(!detail.url.Equals("")|| detail.url!="");
        GameManager._instace.DisableLikeGalery();
        // Both child-1 layouts are hidden first so that only the one for this orientation ends up
        // visible.
        for(int x = 0; x < 2; x++)
        {
            transform.GetChild(1).GetChild(x).gameObject.SetActive(false);
        }
        transform.GetChild(1).gameObject.SetActive(true);
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).GetChild((int)detail.image_orientation).gameObject.SetActive(true);
        // The slider and image are found by fixed child positions inside the layout, so reordering
        // the prefab's children changes what is picked up.
        selectedSlider= transform.GetChild(1).GetChild((int)detail.image_orientation).GetChild(3).GetComponent<Slider>();
        selectedImage= transform.GetChild(1).GetChild((int)detail.image_orientation).GetChild(0).GetChild(0).GetComponent<RawImage>();
        selectedImage.texture = detail.image;
        isOpen = true;

    }
    public void OpenPanel(imageInfo detail)
    {
        // A missing or empty creator uses the banner-style layout; a named creator uses the
        // credited layout.
        if (detail.creator == null||detail.creator.Equals("") || detail.creator == "")
        {
            for (int x = 0; x < 2; x++)
            {
                transform.GetChild(1).GetChild(x).gameObject.SetActive(false);
            }
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            transform.GetChild(1).GetChild((int)detail.image_orientation).gameObject.SetActive(true);
            selectedSlider = transform.GetChild(1).GetChild((int)detail.image_orientation).GetChild(3).GetComponent<Slider>();
            selectedImage = transform.GetChild(1).GetChild((int)detail.image_orientation).GetChild(0).GetChild(0).GetComponent<RawImage>();
            selectedImage.texture = detail.image;
        }
        else
        {
            // All four credited layouts are hidden first; the orientation then re-enables one of
            // them.
            for (int x = 0; x < 4; x++)
            {
                transform.GetChild(0).GetChild(x).gameObject.SetActive(false);
            }
            transform.GetChild(0).gameObject.SetActive(true);
            transform.GetChild(1).gameObject.SetActive(false);
            transform.GetChild(0).GetChild((int)detail.image_orientation).gameObject.SetActive(true);
            selectedSlider = transform.GetChild(0).GetChild((int)detail.image_orientation).GetChild(4).GetComponent<Slider>();
            selectedImage = transform.GetChild(0).GetChild((int)detail.image_orientation).GetChild(1).GetChild(0).GetComponent<RawImage>();
            selectedTitle= transform.GetChild(0).GetChild((int)detail.image_orientation).GetChild(0).GetComponent<TextMeshProUGUI>();
            selectedTitle.text= detail.title;
            selectedImage.texture = detail.image;
            // TextMeshPro reads "<br>" as a line break, placing the description under the credit
            // line.
            desc.text = "Foto By : "+detail.creator + "<br>"+ detail.description;
        }
        isOpen = true;
         
    }

    public void OpenLink()
    {
        // curentLink is set by the banner helper after it opens the banner panel.
        Application.OpenURL(curentLink);
    }
    public void ClosePanel()
    {
        isOpen = false;
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
        GameManager._instace.EnableControll();
    }
    // Update is called once per frame
    void Update()
    {
        if (!isOpen)
        {
            return;
        }
        // Uniform scale from the slider value; for example, 1.5 makes the image one and a half
        // times its size. This line is skipped while the panel is closed.
        selectedImage.transform.localScale = new Vector3(selectedSlider.value, selectedSlider.value, selectedSlider.value);
    }
}
