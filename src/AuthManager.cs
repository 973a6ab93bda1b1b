/*
 * Keeps the signed-in account across scene loads and talks to the web API. Each request posts a
 * simple form through RestClient to ApiBase joined with an endpoint name. On success the promise
 * raises the matching event with the server's answer. On failure it logs the error and raises the
 * event with a new answer whose result is "failed" and whose message is the error. GetUserInfo and
 * ChangeFullname copy account fields in only when the result matches the string each one checks.
 * SaveAvatar raises no event, and Awake keeps the first instance as the static one.
 */
using System.Collections.Generic;
using Proyecto26;
using UnityEngine;

/// <summary>
/// The logged-in account, kept across scenes. Each request posts to an endpoint named in
/// domainSetting and raises its event with the server's answer; a request that fails raises it
/// with a "failed" answer carrying the error, so the screens can show it.
/// </summary>
public class AuthManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake; later copies destroy themselves, so this keeps pointing at the one
    /// that survived.
    /// </summary>
    public static AuthManager instance;

    public DomainSetting domainSetting = new DomainSetting();
    public GameObject LoadingAnim;

    /// <summary>
    /// Filled by GetUserInfo on success, which also sets isGuest to false; nothing in this class
    /// sets isGuest to true.
    /// </summary>
    public bool isGuest;
    public string username;
    public string fullname;
    public string avatar_data;

    public delegate void OnTokenResult(TokenResponse e);
    public event OnTokenResult onTokenResult;

    public delegate void OnGetUserInfoResult(UserInfo e);
    public event OnGetUserInfoResult onGetUserInfoResult;

    public delegate void OnUserRegister(ServerResponds e);
    public event OnUserRegister onUserRegister;

    public delegate void OnUserChangefullname(ServerResponds e);
    public event OnUserChangefullname onUserChangefullname;

    private void Awake()
    {
        // Loading the menu again brings a second AuthManager: the first one stays.
        if (instance != null && instance != this)
        {
            // Destroying the whole object also removes the duplicate's other components, and the
            // return keeps the duplicate from taking over instance.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static bool CheckIsSaveLoginInfo()
    {
        // A missing key and an empty string both count as no saved login; this class reads "token"
        // but never writes it.
        return !string.IsNullOrEmpty(PlayerPrefs.GetString("token", ""));
    }

    private RequestHelper Request(string endpoint, Dictionary<string, string> form)
    {
        // The Uri is plain concatenation, so ApiBase must end with a slash: a base ending in
        // "/api/" plus "login.php" gives ".../api/login.php".
        return new RequestHelper
        {
            Uri = domainSetting.ApiBase + endpoint,
            SimpleForm = form
        };
    }

    public void GetLoginToken(string email, string password)
    {
        RestClient.Post<TokenResponse>(Request(domainSetting.LoginUrl, new Dictionary<string, string>
        {
            {"email", email},
            {"password", password},
        }))
        .Then(res =>
        {
            onTokenResult?.Invoke(res);
        })
        .Catch(err =>
        {
            Debug.Log("Error Login:" + err.Message);
            // On failure, handlers get the same type as on success and tell the two apart by the
            // result "failed".
            onTokenResult?.Invoke(new TokenResponse { result = "failed", message = err.Message });
        });
    }

    public void GetUserInfo(string token)
    {
        RestClient.Post<UserInfo>(Request(domainSetting.UserInfoUrl, new Dictionary<string, string>
        {
            {"token", token},
        }))
        .Then(res =>
        {
            // Only the exact string "succes" stores the fields; any other result still reaches the
            // event below. The event fires after the fields are set, so handlers can read them.
            if (res.result == "succes")
            {
                username = res.username;
                fullname = res.nama_lengkap;
                avatar_data = res.avatar_data;
                isGuest = false;
                // The account id is also kept in PlayerPrefs under "id".
                PlayerPrefs.SetString("id", res.id);
            }
            onGetUserInfoResult?.Invoke(res);
        })
        .Catch(err =>
        {
            Debug.Log("Error Getting User Info:" + err.Message);
            onGetUserInfoResult?.Invoke(new UserInfo { result = "failed", message = err.Message });
        });
    }

    public void Register(string email, string password, string username, string nipnis, string namalengkap)
    {
        RestClient.Post<ServerResponds>(Request(domainSetting.RegisterUrl, new Dictionary<string, string>
        {
            {"email", email},
            {"password", password},
            {"username", username},
            {"nipnis", nipnis},
            {"nama_lengkap", namalengkap},
        }))
        .Then(res =>
        {
            onUserRegister?.Invoke(res);
        })
        .Catch(err =>
        {
            Debug.Log("Error Register:" + err.Message);
            onUserRegister?.Invoke(new ServerResponds { result = "failed", message = err.Message });
        });
    }

    public void SaveAvatar(string json, string token)
    {
        RestClient.Post<ServerResponds>(Request(domainSetting.SaveAvatarUrl, new Dictionary<string, string>
        {
            {"token", token},
            {"avatar_data", json},
        }))
        .Then(res =>
        {
            // avatar_data changes only on "success". Every outcome is just logged, and no event is
            // raised.
            if (res.result == "success")
            {
                avatar_data = json;
            }
            Debug.Log("Save Avatar:" + res.result + " " + res.message);
        })
        .Catch(err =>
        {
            Debug.Log("Error Save Avatar:" + err.Message);
        });
    }

    public void ChangeFullname(string email, string password, string fullname)
    {
        RestClient.Post<ServerResponds>(Request(domainSetting.ChangeFullnameUrl, new Dictionary<string, string>
        {
            {"email", email},
            {"password", password},
            {"nama_lengkap", fullname},
        }))
        .Then(res =>
        {
            if (res.result == "success")
            {
                // The this. qualifier is needed because the parameter fullname hides the field.
                this.fullname = fullname;
            }
            onUserChangefullname?.Invoke(res);
        })
        .Catch(err =>
        {
            Debug.Log("Error Change Fullname:" + err.Message);
            onUserChangefullname?.Invoke(new ServerResponds { result = "failed", message = err.Message });
        });
    }
}
