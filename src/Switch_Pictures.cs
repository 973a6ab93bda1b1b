/*
 * Shows one image at a time from either a texture list or a sprite list, and steps through it with
 * Next and Previous. Textures win whenever that list is non-empty. They go to the mesh material if
 * a MeshRenderer is set, otherwise to the RawImage. Sprites go to the Image. Stepping clamps at
 * both ends rather than wrapping. An optional coroutine calls Next every five seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class Switch_Pictures : MonoBehaviour
{

    public List<Texture> fotoTexture;
    public List<Sprite> fotoSprite;
    int index;
    int countImage;
    public MeshRenderer fotoMeshPlace;
    public RawImage fotoRawImage;
    public Image fotoImagePlace;

    public bool AutoRefresh;

    // Use this for initialization
    void Start()
    {

        // Index 0 is read here, so at least one texture or sprite must be assigned.
        RefreshFoto(0);

        if (fotoTexture.Count > 0)
            countImage = fotoTexture.Count;
        else
            countImage = fotoSprite.Count;


        if (AutoRefresh)
            StartCoroutine(autoRefresh());
    }

    IEnumerator autoRefresh()
    {
        yield return new WaitForSeconds(5);
        Next();
        // Restarting itself makes this repeat every five seconds for as long as the component's
        // coroutines keep running.
        StartCoroutine(autoRefresh());
    }

    public void Next()
    {
        index = index + 1;
        // With 3 images, Next at index 2 stays at 2, so auto refresh keeps showing the last image
        // once it gets there.
        if (index > countImage - 1)
            index = countImage - 1;

        RefreshFoto(index);
    }

    void RefreshFoto(int id)
    {

        if (fotoTexture.Count > 0)
        {
            if (fotoMeshPlace)
                fotoMeshPlace.material.mainTexture = fotoTexture[id];
            else if (fotoRawImage)
                fotoRawImage.texture = fotoTexture[id];
        }
        else
            fotoImagePlace.sprite = fotoSprite[id];
    }


    public void Previous()
    {

        index = index - 1;
        if (index < 0)
        {
            index = 0;
        }

        RefreshFoto(index);
    }
}
