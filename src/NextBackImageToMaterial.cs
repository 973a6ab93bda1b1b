/*
 * Pages through a list of textures on one renderer's material, with next and previous buttons.
 * Next and Prev clamp curentindex to the list bounds and then call Aply, which shows or hides the
 * buttons for the first, last or middle position and assigns the texture.
 */
using System.Collections.Generic;
using UnityEngine;

public class NextBackImageToMaterial : MonoBehaviour
{
    public List<Texture2D> listTexture;
    public MeshRenderer targetRenderer;
    public int curentindex;
    public GameObject butnnext;
    public GameObject butnprev;

    // Start is called before the first frame update
    void Start()
    {
        // Only the prev button is hidden here; no texture is assigned until Next or Prev runs.
        butnprev.gameObject.SetActive(false);
    }
    void Aply()
    {
        if (curentindex == 0 )
        {
            butnprev.gameObject.SetActive(false);
            butnnext.gameObject.SetActive(true);
        }
        else if (curentindex >= listTexture.Count - 1)
        {
            butnprev.gameObject.SetActive(true);
            butnnext.gameObject.SetActive(false);
        }
        else if(curentindex > 0 || curentindex < listTexture.Count)
        {
            butnprev.gameObject.SetActive(true);
            butnnext.gameObject.SetActive(true);
        }

        targetRenderer.material.mainTexture = listTexture[curentindex];
    }
    public void Next()
    {
        curentindex ++;
        // With four textures, index 3 stays 3 on a further Next, so the last texture is reapplied.
        if (curentindex >= listTexture.Count - 1)
        {
            curentindex = listTexture.Count - 1;
        }
        Aply();
    }
    public void Prev()
    {
        curentindex --;
        if (curentindex <= 0)
        {
            curentindex = 0;
        }
        Aply();
    }
}
