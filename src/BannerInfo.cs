/*
 * Serializable data pairing a link, an image orientation and a texture.
 */
using System;
using UnityEngine;

[Serializable]
public class BannerInfo
{
    public string url;
    public ImageOrientation image_orientation;
    public Texture image;
}
