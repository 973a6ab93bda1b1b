/*
 * On non-Android platforms starts full-screen at the last entry of Screen.resolutions and lets a
 * button switch between that size and a windowed half size. On Android the button is hidden and
 * the start-up resolution is left alone.
 */
using UnityEngine;
using UnityEngine.UI;

public class ResolutionChanger : MonoBehaviour
{
    private int originalWidth;
    private int originalHeight;
    private bool isHalfResolution = false;
    public Button switchResolutionButton;

    void Awake()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            return;
        }
        // Stored as the full-size target for ToggleResolution; on Android these stay 0.
        Resolution currentResolution = Screen.resolutions[Screen.resolutions.Length - 1];
        Screen.SetResolution(currentResolution.width, currentResolution.height, FullScreenMode.FullScreenWindow);

        originalWidth = currentResolution.width;
        originalHeight = currentResolution.height;
    }

    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            switchResolutionButton.gameObject.SetActive(false);
            switchResolutionButton.interactable = false;
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor)
        {
            switchResolutionButton.interactable = true;
        }
        // The listener is added on every platform, including when the button is hidden.
        switchResolutionButton.onClick.AddListener(ToggleResolution);
    }

    public void ToggleResolution()
    {
        if (isHalfResolution)
        {
            Screen.SetResolution(originalWidth, originalHeight, FullScreenMode.FullScreenWindow);
        }
        else
        {
            // Integer halving: 1920×1080 becomes 960×540, and an odd width such as 1367 becomes
            // 683.
            int halfWidth = originalWidth / 2;
            int halfHeight = originalHeight / 2;
            Screen.SetResolution(halfWidth, halfHeight, FullScreenMode.Windowed);
        }

        isHalfResolution = !isHalfResolution;
    }
}
