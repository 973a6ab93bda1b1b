/*
 * Serializable record describing a gallery image: labels, orientation and texture.
 */
using System;
using UnityEngine;

[Serializable]
public class imageInfo
{
    public string title;
    public string creator;
    public string description;
    public ImageOrientation image_orientation;
    public Texture2D image;
}
