using System.Collections.Generic;
using UnityEngine;

public class PhotoFrameManager : MonoBehaviour
{
    public List<PhotoFrameObject> framObj = new List<PhotoFrameObject>();

    void Start()
    {
        LoadFrame();
        AplyTexture();
    }

    void LoadFrame()
    {
        if (framObj.Count == 0) framObj.AddRange(GetComponentsInChildren<PhotoFrameObject>(true));
    }

    public void AplyTexture()
    {
        foreach (var frame in framObj) frame.Init();
    }
}
