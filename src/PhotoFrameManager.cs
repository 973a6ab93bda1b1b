/*
 * Holds an inspector-editable list of PhotoFrameObject components.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhotoFrameManager : MonoBehaviour
{
    public List<PhotoFrameObject> framObj = new List<PhotoFrameObject>();

    void Start()
    {
    }

    void LoadFrame()
    {
    }

    public void AplyTexture()
    {
    }
}
