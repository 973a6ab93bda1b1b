/*
 * Networked player component: the owning client sends its display name to the server, requests its
 * role both through the server and locally, and moves itself to a fixed position. The name and the
 * server-side role are SyncVars, so the server writes them and every client reads the replicated
 * values. Update copies the name into a label on every instance, and only the owner handles emote
 * keys. LateUpdate turns the name canvas toward the camera, and the server copy removes its
 * movement and collision components.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FishNet.Connection;
using FishNet.Demo.Prediction;
using FishNet.Object;
using FishNet.Object.Synchronizing;
using FishNet.Object.Prediction;
using FishNet.Demo.AdditiveScenes;
using UnityEngine;
using FishNet;
using FishNet.Component.Transforming;
using FishNet.Component.Animating;
using TMPro;
using Proyecto26;
using FishNet.Demo.Statistic;

public class PlayerStat : NetworkBehaviour
{

    [SerializeField]
    [SyncVar]
    string _playerName;
    [SerializeField]
    NetworkAnimator[] _animator;

    /// <summary>
    /// Both controllers are disabled first so the CharacterController does not override the direct
    /// position write; the player moves after 0.5 s and control returns 0.2 s later.
    /// </summary>
    private IEnumerator waitToBackToSpawn()
    {
        Debug.Log("TP");
        this.gameObject.GetComponent<PlayerCharacterController>().enabled = false;
        this.gameObject.GetComponent<CharacterController>().enabled = false;
        yield return new WaitForSeconds(0.5f);
        this.gameObject.transform.position = new Vector3(-28.34f, 8.02f, 2.22f);
        yield return new WaitForSeconds(0.2f);
        this.gameObject.GetComponent<PlayerCharacterController>().enabled = true;
        this.gameObject.GetComponent<CharacterController>().enabled = true;
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        if (base.IsOwner)
        {
            // Any exception while reading the auth state falls back to the PlayerPrefs name, the
            // same source the guest path uses.
            try
            {
                if (AuthManager.instance.isGuest)
                {

                    Debug.Log("Changin Name:" + PlayerPrefs.GetString("player_name"));

                    ChangeName(PlayerPrefs.GetString("player_name"));
                }
                else
                {

                    Debug.Log("Changin Name:" + AuthManager.instance.fullname);

                    ChangeName(AuthManager.instance.fullname);
                    // Logged-in users also fetch their role into the unsynced _playerRoleClient; a
                    // missing token defaults to an empty string, which gives Normal.
                    GetRoleClient(PlayerPrefs.GetString("token", ""));
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("Error Changin Name:" + PlayerPrefs.GetString("player_name"));

                ChangeName(PlayerPrefs.GetString("player_name"));
            }

            StartCoroutine(waitToBackToSpawn());
        }

        if (IsOwner)
        {
            // Registers this owned player with the shared emote button and makes it the camera's
            // target.
            GameManager._instace.ButtonEmote.playerStat = this;
            GameManager._instace.tpsCam.SetTarget(this.gameObject);
            GetRole(PlayerPrefs.GetString("token", ""));
        }
    }

    public override void OnStartServer()
    {
        base.OnStartServer();
        // Strips local movement, collision and head-bob components from the server copy of the
        // player.
        Destroy(this.GetComponent<CharacterController>());
        Destroy(this.GetComponent<CapsuleCollider>());
        Destroy(this.GetComponent<HeadBob>());
    }
    [SyncVar]
    public string _playerRole;
    public string _playerRoleClient;

    /// <summary>
    /// Runs on the server when the owner calls it: an empty token sets Normal, otherwise the role
    /// returned by the role-info endpoint is written to the SyncVar and replicated to all clients.
    /// If the request fails, the role stays unchanged.
    /// </summary>
    [ServerRpc]
    void GetRole(string token)
    {
        if (token.Equals("") || token == null || token.Equals(null))
        {
            this._playerRole = "Normal";

            return;
        }
        RequestHelper requestOptions = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + AuthManager.instance.domainSetting.RoleInfoUrl,
            SimpleForm = new Dictionary<string, string>
            {
                {"token", token},
            }
        };

        RestClient.Post<RoleInfo>(requestOptions)
            .Then(res =>
            {
                this._playerRole = res.role;
                Debug.Log("This Player Role:" + res.role);
                Debug.Log("This Player Role sET:" + this._playerRole);
            }).Catch(err =>
            {
                Debug.Log("Error Getting This Player Role" + err.Message);
                AuthManager.instance.LoadingAnim.gameObject.SetActive(false);
            });
    }

    private void GetRoleClient(string token)
    {
        if (token.Equals("") || token == null || token.Equals(null))
        {
            this._playerRoleClient = "Normal";

            return;
        }
        RequestHelper requestOptions = new RequestHelper
        {
            Uri = AuthManager.instance.domainSetting.ApiBase + AuthManager.instance.domainSetting.RoleInfoUrl,
            SimpleForm = new Dictionary<string, string>
            {
                {"token", token},
            }
        };

        RestClient.Post<RoleInfo>(requestOptions)
            .Then(res =>
            {
                this._playerRoleClient = res.role;
                Debug.Log("This Player Role:" + res.role);
                Debug.Log("This Player Role sET:" + this._playerRoleClient);
            }).Catch(err =>
            {
                Debug.Log("Error Getting This Player Role" + err.Message);
            });
    }
    public void PlayPoint()
    {
        // The array needs at least two entries, or this line throws.
        _animator[0].SetTrigger("Point");
        _animator[1].SetTrigger("Point");
    }
    public void PlayWave()
    {
        _animator[0].SetTrigger("Wave");
        _animator[1].SetTrigger("Wave");
    }
    public void PlayDance()
    {
        _animator[0].SetTrigger("Dance");
        _animator[1].SetTrigger("Dance");
    }
    public TextMeshProUGUI _textName;
    void Update()
    {
        // Rich text is turned off so that tags inside a player name show as literal text.
        _textName.richText = false;
        _textName.text = _playerName;

        if (!IsOwner)
            return;
        
        if (Input.GetKeyDown(KeyCode.Alpha1))
        {
            PlayWave();
        }
        if (Input.GetKeyDown(KeyCode.Alpha2))
        {
            PlayPoint();
        }
        if (Input.GetKeyDown(KeyCode.Alpha3))
        {
            PlayDance();
        }
    }

    [ServerRpc]
    void ChangeName(string name)
    {
        // Runs on the server; assigning the SyncVar replicates the name to every client, and each
        // client's Update then displays it.
        _playerName = name;
    }
    public Canvas _canvas;
    [Client]
    private void LateUpdate()
    {
        try
        {

            // The target keeps the canvas's own height, so the look direction stays horizontal and
            // the canvas turns only about the vertical axis. Example: a canvas at (0,2,0) and a
            // camera at (0,5,-10) give the target (0,2,-10) and the direction (0,0,10), which is
            // the identity rotation. The canvas then faces away from the camera, so its text reads
            // the right way round.
            Vector3 targetPos = new Vector3(Camera.main.transform.position.x, _canvas.transform.position.y, Camera.main.transform.position.z);
            _canvas.transform.rotation = Quaternion.LookRotation(_canvas.transform.position - targetPos);
        }
        catch
        {
            return;
        }
    }
}
