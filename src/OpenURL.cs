/*
 * Opens the configured url through the platform when Openurl is called.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string url;

    public void Openurl()
    {
        Debug.Log("www");
        Application.OpenURL(url);
    }
}
