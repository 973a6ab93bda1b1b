/*
 * Sends the player elsewhere by saving a destination scene name under the PlayerPrefs key
 * "targetScene" and then loading "LoaderScene", so the name is stored before the scene change
 * starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalHelper : MonoBehaviour
{
    public void TPTargetScene(string targetScene)
    {
        PlayerPrefs.SetString("targetScene", targetScene);
        SceneManager.LoadScene("LoaderScene");
    }

    public void TPGores()
    {
        PlayerPrefs.SetString("targetScene", "GoresStudio");
        SceneManager.LoadScene("LoaderScene");
        Debug.Log("Loading Scene Gores..");
    }
    public void TPLoby()
    {
        PlayerPrefs.SetString("targetScene", "Loby");
        SceneManager.LoadScene("LoaderScene");
        Debug.Log("Loading Scene Loby..");
    }
    /// <summary>
    /// The stored scene name "Dalam Gedung" differs from the method and log name.
    /// </summary>
    public void TPQuaviren()
    {
        PlayerPrefs.SetString("targetScene", "Dalam Gedung");
        SceneManager.LoadScene("LoaderScene");
        Debug.Log("Loading Scene Quaviren..");
    }
}
