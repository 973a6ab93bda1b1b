/*
 * Caps the application's target frame rate at 60 during Awake and logs it.
 */
using UnityEngine;

public class SetFpsLimit : MonoBehaviour
{
    void Awake()
    {
        Application.targetFrameRate = 60;
        Debug.Log("Setting FPS");
    }


}
