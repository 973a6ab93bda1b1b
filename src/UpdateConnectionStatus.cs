/*
 * Drives the connection UI from the client connection state events. Start subscribes CheckStatus
 * and OnDestroy removes it. Starting hides the main UI and shows the status and starting panels.
 * Started records that a connection succeeded, then after 0.5 seconds shows the main UI and hides
 * the status panel. Stopped shows the disconnect panel and frees the cursor, but only after an
 * earlier Started. Reconnect and ReconnectClassroom reload the active scene, and the classroom
 * version calls the whiteboard reset first and waits 0.3 seconds. GoToMainMenu loads build index
 * 0.
 */
using FishNet.Managing;
using FishNet.Transporting;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UpdateConnectionStatus : MonoBehaviour
{
    [SerializeField] public NetworkManager manager;
    [SerializeField] public GameObject disconnectUI, startingUI, mainUI;
    [SerializeField] public GameObject statusUI;
    [SerializeField] public GameObject mainCanvas;
    /// <summary>
    /// Set only when Started arrives, so a stop during the first attempt leaves the starting panel
    /// up instead of showing the disconnect panel.
    /// </summary>
    bool isCanConnectBefore;

    [SerializeField] public WhiteboardManager whiteboardManager;

    // Start is called before the first frame update
    void Start()
    {
        // Replaces whatever manager was assigned in the inspector with the first NetworkManager
        // found in the loaded scenes.
        manager = FindObjectOfType<NetworkManager>();
        manager.ClientManager.OnClientConnectionState += CheckStatus;
    }

    public void GoToMainMenu()
    {
        SceneManager.LoadScene(0);
    }

    public void Reconnect()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Resets the whiteboard, then reloads the current scene
    /// </summary>
    public void ReconnectClassroom()
    {
        Debug.Log("Calling Reset");
        whiteboardManager.ResetOP();
        StartCoroutine(WaitForReset());
    }

    IEnumerator WaitForReset()
    {
        yield return new WaitForSeconds(0.3f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    private void CheckStatus(ClientConnectionStateArgs obj)
    {
        if (obj.ConnectionState == LocalConnectionState.Starting)
        {
            mainUI.gameObject.SetActive(false);
            statusUI.gameObject.SetActive(true);
            startingUI.gameObject.SetActive(true);
            disconnectUI.gameObject.SetActive(false);
        }

        if (obj.ConnectionState == LocalConnectionState.Started)
        {
            isCanConnectBefore = true;
            StartCoroutine(WaitForPlayerCam());
        }

        if (obj.ConnectionState == LocalConnectionState.Stopped && isCanConnectBefore)
        {
            // The cursor is unlocked and shown on every platform except Android.
            if (Application.platform != RuntimePlatform.Android)
            {
                Cursor.lockState = CursorLockMode.None;
                Cursor.visible = true;
            }

            mainCanvas.gameObject.SetActive(true);
            statusUI.gameObject.SetActive(true);
            startingUI.gameObject.SetActive(false);
            disconnectUI.gameObject.SetActive(true);
        }
    }

    IEnumerator WaitForPlayerCam()
    {
        yield return new WaitForSeconds(0.5f);
        mainUI.gameObject.SetActive(true);
        statusUI.gameObject.SetActive(false);
    }

    private void OnDestroy()
    {
        // Removes the handler added in Start so the manager no longer calls into this destroyed
        // component.
        manager.ClientManager.OnClientConnectionState -= CheckStatus;
    }
}
