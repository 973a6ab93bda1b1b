/*
 * Labels a clickable frame with Nama and Nim, also used as its tooltip, and on Open disables
 * player control and shows the frame's texture and label in a gallery panel.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class OgohFrameHelper : MonoBehaviour
{
    private UIClickable3D clickable3D;
    public string Nama;
    public string Nim;
    public TextMeshProUGUI textDetail;
    public MeshRenderer Mrenderer;
    public GameObject PanelGalery;
    public RawImage imgPanelDisplay;
    public TextMeshProUGUI txtTitle;

    // Start is called before the first frame update
    void Start()
    {
        clickable3D = GetComponent<UIClickable3D>();
        // <br> is a TextMeshPro line break, putting Nim on a second line.
        textDetail.text = Nama + "<br>" + Nim;
        clickable3D._interactToolip = Nama;
    }

    public void Open()
    {
        GameManager._instace.DisableControll(true, false);
        imgPanelDisplay.texture = Mrenderer.materials[0].mainTexture;
        txtTitle.text = Nama + "<br>" + Nim;

        PanelGalery.SetActive(true);
    }
}
