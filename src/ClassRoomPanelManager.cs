/*
 * Drives a class-room panel that talks to a REST backend. Opening the panel disables player
 * control. Users whose role string is "Dosen" also see the create button and get their own room
 * status fetched. CreateRoom and DeleteMyRoom post the username and stored login token, then call
 * RefreshMyRoomStatus on success, which switches between the no-room and room-available views.
 * TryConnectClasRoom looks up a room by code and password; once the room has a port, it stores the
 * details in PlayerPrefs and loads the loader scene.
 */
using FishNet;
using Proyecto26;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ClassRoomPanelManager : MonoBehaviour
{
    public GameObject panelmain;
    public GameObject panelCreate;
    public GameObject panelJoin;

    public GameObject panelcreatenoroom;
    public GameObject panelcreateroomavailabe;

    public GameObject loadingicon;

    public GameObject btnCreate;
    public GameObject btnJoin;

    public GameObject btncreateRoom;
    public GameObject btnjoinroom;
    public GameObject btnDeleteRoom;

    public TextMeshProUGUI troomcode;
    public TextMeshProUGUI troompw;
    public TextMeshProUGUI troomstatus;
    public TextMeshProUGUI tjoinStatus;
    public TMP_InputField tinputCode;
    public TMP_InputField tinputPw;

    /// <summary>
    /// Settings of the latest request; each call replaces it, so only the last one is held.
    /// </summary>
    RequestHelper currentRequest;
    // Update is called once per frame
    void Update()
    {    

    }

    public void openPanel()
    {
        GameManager._instace.DisableControll(true, false);


            // Nothing happens if the panel is already open, so repeated calls send at most one
            // status request.
            if (panelmain.activeSelf == false)
            {
                panelmain.gameObject.SetActive(true);
                // The role comparison is exact and case-sensitive; any other role only gets the
                // join button.
                if (GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen"))
                {
                    btnCreate.gameObject.SetActive(true);
                    btnJoin.gameObject.SetActive(true);
                    RefreshMyRoomStatus();
                }
                else
                {
                    btnCreate.gameObject.SetActive(false);
                    btnJoin.gameObject.SetActive(true);
                }
            }
        
             
    }


    public void closePanel()
    {
        GameManager._instace.EnableControll();
         panelmain.SetActive(false);     
    }

    public void CreateRoom()
    {

        AuthManager.instance.LoadingAnim.gameObject.SetActive(true);
        // The create button stays hidden while the request is pending, so it can't be pressed
        // twice; the failed and error paths show it again.
        btncreateRoom.gameObject.SetActive(false);
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase+AuthManager.instance.domainSetting.CreateClassRoomUrl,
            SimpleForm = new Dictionary<string, string> { { "room_creator", AuthManager.instance.username }, { "login_token", PlayerPrefs.GetString("token","") } },
        };

        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
           {
               // A "failed" result restores the button; any other result counts as success, and
               // the view is rebuilt from the server's state.
               if (res.result.Equals("failed"))
               {
                   btncreateRoom.gameObject.SetActive(true);
               }
               else
               {
                   RefreshMyRoomStatus();
               }

               // The loading indicator is hidden on every outcome, including the Catch branch
               // below.
               AuthManager.instance.LoadingAnim.gameObject.SetActive(false);

           })
            .Catch(err =>
            {
                Debug.Log("Error" + err.Message);
                btncreateRoom.gameObject.SetActive(true);
                AuthManager.instance.LoadingAnim.gameObject.SetActive(false);
            });
    }

    public void DeleteMyRoom()
    {

        AuthManager.instance.LoadingAnim.gameObject.SetActive(true);
        // Delete also hides the create button; on success the refresh decides which buttons come
        // back.
        btncreateRoom.gameObject.SetActive(false);
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase+AuthManager.instance.domainSetting.DeleteClassRoomUrl,
            SimpleForm = new Dictionary<string, string> { { "room_creator", AuthManager.instance.username }, { "login_token", PlayerPrefs.GetString("token", "") } },
        };

        RestClient.Post<ServerResponds>(currentRequest)
           .Then(res =>
           {
               if (res.result.Equals("failed"))
               {
                   btncreateRoom.gameObject.SetActive(true);
               }
               else
               {
                   RefreshMyRoomStatus();
               }

               AuthManager.instance.LoadingAnim.gameObject.SetActive(false);

           })
            .Catch(err =>
            {
                Debug.Log("Error" + err.Message);
                btncreateRoom.gameObject.SetActive(true);
                AuthManager.instance.LoadingAnim.gameObject.SetActive(false);
            });
    }


    public void RefreshMyRoomStatus()
    {
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase+AuthManager.instance.domainSetting.GetMyClassRoomInfoUrl,
            SimpleForm = new Dictionary<string, string> { { "room_creator", AuthManager.instance.username }, { "login_token", PlayerPrefs.GetString("token","") } },
        };

        RestClient.Post<ClassRoomInfo>(currentRequest)
           .Then(res =>
           {
               Debug.Log("done refreshing Status..");
               // The create button is re-enabled before the branch, so it is also visible in the
               // room-available view.
               btncreateRoom.gameObject.SetActive(true);
               if (res.result.Equals("failed"))
               {
                   panelcreatenoroom.gameObject.SetActive(true);
                   panelcreateroomavailabe.gameObject.SetActive(false);
                   btncreateRoom.gameObject.SetActive(true);
                   btnDeleteRoom.gameObject.SetActive(false);
               }
               else
               {
                   panelcreatenoroom.gameObject.SetActive(false);
                   panelcreateroomavailabe.gameObject.SetActive(true);
                   // An empty port means the room exists but is still launching; a non-empty port
                   // means it can be joined.
                   if (res.port.Equals("") || res.port.Equals(null))
                   {
                       troomstatus.text = "Room Status:Launching Please Wait 1-5 Minute!";
                   }
                   else
                   {
                       troomstatus.text = "Room Status:Ready To Join!";
                   }
                   troomcode.text = "Room Meet Code:" + res.room_meet_code;
                   troompw.text = "Room Meet Password:" + res.room_meet_pw;

                   btnDeleteRoom.gameObject.SetActive(true);

               }

           })
            .Catch(err =>
            {
                // On a request error the panel falls back to the no-room view, with delete hidden.
                btnDeleteRoom.gameObject.SetActive(false);
                btncreateRoom.gameObject.SetActive(true);
                Debug.Log("Error" + err.Message);
                panelcreatenoroom.gameObject.SetActive(true);
                panelcreateroomavailabe.gameObject.SetActive(false);
            });
    }

    public void TryConnectClasRoom()
    {

        AuthManager.instance.LoadingAnim.gameObject.SetActive(true);
        btnjoinroom.gameObject.SetActive(false);
        currentRequest = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase+ AuthManager.instance.domainSetting.GetClassRoomInfoUrl,
            SimpleForm = new Dictionary<string, string> { { "room_meet_code", tinputCode.text }, { "room_meet_pw", tinputPw.text } },
        };

        RestClient.Post<ClassRoomInfo>(currentRequest)
           .Then(res =>
           {
               btnjoinroom.gameObject.SetActive(true);
               AuthManager.instance.LoadingAnim.gameObject.SetActive(false);
               Debug.Log("done getting room info..");
               if (res.result.Equals("failed"))
               {
                   tjoinStatus.gameObject.SetActive(true);
                   tjoinStatus.text = "<color=red>Failed To Join Room!</color>";
               }
               else
               {
                   // These switch the creator views; the join result itself is shown through
                   // tjoinStatus or the scene change.
                   panelcreatenoroom.gameObject.SetActive(false);
                   panelcreateroomavailabe.gameObject.SetActive(true);
                   // This is the same port test as in RefreshMyRoomStatus: without a port the user
                   // is told to wait and stays on this panel.
                   if (res.port.Equals("") || res.port.Equals(null))
                   {
                       tjoinStatus.gameObject.SetActive(true);
                       tjoinStatus.text = "<color=yellow>This Room Is Starting,Please Wait!</color>";
                   }
                   else
                   {
                       // Saved to PlayerPrefs so the values are still available after the scene
                       // change; targetScene names the class-room scene to go to from LoaderScene.
                       PlayerPrefs.SetString("room_meet_code", res.room_meet_code);
                       PlayerPrefs.SetString("room_meet_pw", res.room_meet_pw);
                       PlayerPrefs.SetString("targetScene", "RuangKelas");
                       SceneManager.LoadScene("LoaderScene");
                   }

               }

           })
            .Catch(err =>
            {
                // Network errors and "failed" results show the same red message.
                AuthManager.instance.LoadingAnim.gameObject.SetActive(false);
                btnjoinroom.gameObject.SetActive(true);
                tjoinStatus.gameObject.SetActive(true);
                tjoinStatus.text = "<color=red>Failed To Join Room!</color>";
            });
    }

}
