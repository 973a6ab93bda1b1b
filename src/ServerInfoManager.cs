/*
 * Finds and connects to a game server for the active scene. In debug mode, Awake connects at once
 * with the transport's existing settings; otherwise FetchData posts to an HTTP API and sets the
 * Tugboat transport's address and port from the reply. One named scene gets a single address,
 * starts voice chat and connects once. Other scenes get a list of addresses and cycle through it:
 * each stopped connection while isconnecting is set advances CurentIndex, wrapping to zero, and
 * retries after 1.5 seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FishNet.Connection;
using FishNet.Managing;
using FishNet.Object;
using FishNet.Transporting;
using Proyecto26;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

[Serializable]
public class ServerListInfo
{
    public string result;
    public string message;

    public List<AddressList> address_list;
}
[Serializable]
public class AddressList
{
    public string ip;
    public string port;
}

public class ServerInfoManager : MonoBehaviour
{
    [Header("Just Check 1")]
    public bool debug;
    public string serverAddres = "https://world.example/play/api/";
    public NetworkManager networkManager;
    private RequestHelper currentRequest;
    public AgoraVoiceManager agoraVoiceManager;

    public ServerListInfo serverListInfo;


    /// <summary>
    /// Waits half a second, destroys every listed object immediately, frees memory and unused
    /// assets, and turns off automatic physics simulation, then repeats the cleanup after another
    /// half second.
    /// </summary>
    private IEnumerator DestroyNotServerObject()
    {
        yield return new WaitForSeconds(.5f);
        foreach (var tmp in ObjectToDestoryOnServerStart)
        {
            DestroyImmediate(tmp.gameObject);
        }
        ObjectToDestoryOnServerStart.Clear();
        GC.Collect();
        Resources.UnloadUnusedAssets();
        Physics.autoSimulation = false;
        yield return new WaitForSeconds(.5f);
        ObjectToDestoryOnServerStart.Clear();
        GC.Collect();
        Resources.UnloadUnusedAssets();
    }


    public List<GameObject> ObjectToDestoryOnServerStart;

    public int CurentIndex;
    public UpdateConnectionStatus updateConnectionStatus;

    private void Awake()
    {
        if (debug)
        {
            Debug.Log("Startting Connection");
            // Uses whatever address and port the transport already holds.
            networkManager.ClientManager.StartConnection();
        }
        else
        {
            FetchData();
        }
    }
    public IEnumerator waitForServerDataSingelRoom()
    {
        yield return new WaitForSeconds(1.5f);
        // The status text is updated on this path only in one named scene.
        if (SceneManager.GetActiveScene().name.Equals("Dalam Gedung"))
            updateConnectionStatus.startingUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Connecting Server " + CurentIndex;
        networkManager.ClientManager.StartConnection();
        // isconnecting stays false on this path, so a stopped connection here is not retried.
        networkManager.ClientManager.OnClientConnectionState += OnClientConnectionState;
    }
    private bool isconnecting;
    public IEnumerator waitForServeData()
    {
        yield return new WaitForSeconds(1.5f);
        // The flag blocks a second, overlapping attempt until the current one stops.
        if (this.isconnecting == false)
        {
            this.isconnecting = true;

            updateConnectionStatus.startingUI.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = "Connecting Server " + CurentIndex;
            GetComponent<FishNet.Transporting.Tugboat.Tugboat>().SetClientAddress(serverListInfo.address_list[this.CurentIndex].ip);
            // Convert.ToUInt16 throws on a port that is not a number from 0 to 65535, and
            // address_list must hold an entry at CurentIndex.
            GetComponent<FishNet.Transporting.Tugboat.Tugboat>().SetPort(Convert.ToUInt16(serverListInfo.address_list[this.CurentIndex].port));
            Debug.Log("Starting Connection To Server No:CurentIndex");
            networkManager.ClientManager.StartConnection();
            // Removing the handler before adding it keeps exactly one subscription across retries.
            networkManager.ClientManager.OnClientConnectionState -= OnClientConnectionState;
            networkManager.ClientManager.OnClientConnectionState += OnClientConnectionState;
        }
    }
    public void OnClientConnectionState(ClientConnectionStateArgs args)
    {

        if (args.ConnectionState == LocalConnectionState.Started)
        {
            // On successful connect, just unsub.
            networkManager.ClientManager.OnClientConnectionState -= OnClientConnectionState;
        }
        else if (args.ConnectionState == LocalConnectionState.Stopped)
        {
            if (this.isconnecting)
            {
                this.isconnecting = false;
                //On failure, try again.
                this.CurentIndex += 1;
                // Wraps the index: with three addresses, a failure at index 2 gives 3, which
                // resets to 0, so the list is retried without end.
                if (this.CurentIndex >= serverListInfo.address_list.Count)
                {
                    this.CurentIndex = 0;
                }
                StartCoroutine(waitForServeData());
            }
        }
    }
    public void FetchData()
    {
        // In this scene, posts the meeting code and password saved in PlayerPrefs and expects one
        // address plus voice room details.
        if (SceneManager.GetActiveScene().name.Equals("RuangKelas"))
        {
            Debug.Log("Fetching Class Server Address");
            currentRequest = new RequestHelper
            {
                Uri = serverAddres + "getruangkelasaddres.php",
                SimpleForm = new Dictionary<string, string>
            {
                {"room_meet_code", PlayerPrefs.GetString("room_meet_code")},
                {"room_meet_pw", PlayerPrefs.GetString("room_meet_pw")},
            }
            };

            RestClient.Post<ClassRoomInfo>(currentRequest)
                .Then(res =>
                {
                    Debug.Log(res.ip);
                    GetComponent<FishNet.Transporting.Tugboat.Tugboat>().SetClientAddress(res.ip);
                    GetComponent<FishNet.Transporting.Tugboat.Tugboat>().SetPort(Convert.ToUInt16(res.port));
                    // Voice chat starts with the room creator and token before the game connection
                    // begins.
                    agoraVoiceManager.InitAgora(res.room_creator, res.room_vc_token);
                    StartCoroutine(waitForServerDataSingelRoom());
                }).Catch(err =>
                {
                    Debug.Log("Error" + err.Message);
                });
            return;
        }
        // All other scenes post the scene name and expect a list of server addresses.
        currentRequest = new RequestHelper
        {
            Uri = serverAddres + "getserveraddr.php",
            SimpleForm = new Dictionary<string, string>
            {
                {"scene", SceneManager.GetActiveScene().name},
            }
        };

        RestClient.Post<ServerListInfo>(currentRequest)
            .Then(res =>
            {
                // A failed result stops here, and no connection is attempted.
                if (res.result.Equals("failed") || res.result == "failed")
                {
                    Debug.Log("No Server Found!");
                    return;
                }

                Debug.Log("done Getting info..");
                serverListInfo = res;
                StartCoroutine(waitForServeData());

            }).Catch(err =>
            {
                Debug.Log("Error" + err.Message);
            });
    }
}
