/*
 * Stores the chosen input mode in the PlayerPrefs key "InputOption": 1 for mouse, 0 for touch.
 */
using UnityEngine;

public class SetController : MonoBehaviour
{
    public void SetMouse()
    {
        PlayerPrefs.SetInt("InputOption", 1);
    }
    public void SetTouch()
    {
        PlayerPrefs.SetInt("InputOption", 0);
    }
}
