/*
 * Drives the account panels of a start screen. It picks the first panel from whether a login is
 * saved, checks the login and registration fields before passing them to AuthManager, and switches
 * panels when AuthManager raises its token, user-info and register events. Start subscribes the
 * three handlers and OnDestroy removes them, so callbacks reach this object only while it exists.
 * The token saved in PlayerPrefs is shared state: a successful token result stores it, while
 * Logout and a failed user-info lookup overwrite it.
 */
using UnityEngine;
using TMPro;
using Proyecto26;
using UnityEngine.UI;

public class LoginRegisUI : MonoBehaviour
{
    /// <summary>
    /// Panels toggled by the methods below; panelInit is the screen shown when no login is saved,
    /// after Logout, and when a user-info lookup fails.
    /// </summary>
    public GameObject panelLogin;
    public GameObject panelRegis;
    public GameObject panelInit;
    public GameObject panelAlreadyLogin;
    public GameObject panelGuest;


    [Header("Login UI")]
    public InputField tEmailLogin;
    public InputField tPasswordLogin;
    public TextMeshProUGUI tInfoLogin;

    [Header("Already Login UI")]
    public TextMeshProUGUI tUsername;


    [Header("Register UI")]
    public InputField tUsernameRegis;
    public InputField tnipnis;
    public InputField tnamaLengkap;
    public InputField tEmailRegis;
    public InputField tPasswordRegis;
    public InputField tConfirmPasswordRegis;
    public TextMeshProUGUI tInfoRegis;

    void Start()
    {
        if (AuthManager.CheckIsSaveLoginInfo())
        {
            // The user-info request goes out before the event subscriptions at the end of Start
            // are made.
            AuthManager.instance.GetUserInfo(PlayerPrefs.GetString("token"));
            panelAlreadyLogin.gameObject.SetActive(true);
        }
        else
        {
            panelInit.gameObject.SetActive(true);
        }
        // Each handler added here is removed in OnDestroy, so the same three handlers must be kept
        // in step in both places.
        AuthManager.instance.onTokenResult += OnTokenResult;
        AuthManager.instance.onGetUserInfoResult += SetUsernameAndAvatar;
        AuthManager.instance.onUserRegister += OnRegisterResult;

    }

    void OnDestroy()
    {
        AuthManager.instance.onTokenResult -= OnTokenResult;
        AuthManager.instance.onGetUserInfoResult -= SetUsernameAndAvatar;
        AuthManager.instance.onUserRegister -= OnRegisterResult;
    }

    public void LoginGuest()
    {
        // isGuest is read elsewhere, for example by MiniGameCheckAccount, to choose the guest
        // dialog.
        AuthManager.instance.isGuest = true;
        panelInit.gameObject.SetActive(false);
        panelGuest.gameObject.SetActive(true);

    }
    public void Logout()
    {
        // Overwrites the saved token and id instead of deleting the keys, then returns to the init
        // panel.
        PlayerPrefs.SetString("token", null);
        PlayerPrefs.SetString("id", null);
        panelAlreadyLogin.gameObject.SetActive(false);
        panelInit.gameObject.SetActive(true);
    }
    public void ExitGame()
    {
        Application.Quit();
    }


    public void Login()
    {
        // Only an empty string is rejected; whitespace-only input passes this check and is sent
        // on.
        if (tEmailLogin.text.Equals(null) || tEmailLogin.text == "")
        {
            tInfoLogin.gameObject.SetActive(true);
            tInfoLogin.text = "Enter Email!";
            return;
        }
        if (tPasswordLogin.text.Equals(null) || tPasswordLogin.text == "")
        {
            tInfoLogin.gameObject.SetActive(true);
            tInfoLogin.text = "Enter Password!";
            return;
        }
        // The result does not come back here; it arrives later through onTokenResult and is
        // handled in OnTokenResult.
        FindObjectOfType<AuthManager>().GetLoginToken("" + tEmailLogin.text, "" + tPasswordLogin.text);


    }
    /// <summary>
    /// Checks run in a fixed order: email, password, username, password again, confirmation match,
    /// NIP/NIS, full name. The first failure shows its message and stops. For example, an empty
    /// username together with mismatched passwords shows "Enter Username!", because username is
    /// checked first.
    /// </summary>
    public void Register()
    {
        if (tEmailRegis.text.Equals(null) || tEmailRegis.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter Email!";
            return;
        }
        if (tPasswordRegis.text.Equals(null) || tPasswordRegis.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter Password!";
            return;
        }
        if (tUsernameRegis.text.Equals(null) || tUsernameRegis.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter Username!";
            return;
        }
        if (tPasswordRegis.text.Equals(null) || tPasswordRegis.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter Password!";
            return;
        }
        if (tPasswordRegis.text != tConfirmPasswordRegis.text)
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Password Confirmation Must Same!";
            return;
        }
        if (tnipnis.text.Equals(null) || tnipnis.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter NIP / NIS!";
            return;
        }
        if (tnamaLengkap.text.Equals(null) || tnamaLengkap.text == "")
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = "Enter Full Name!";
            return;
        }


        AuthManager.instance.Register("" + tEmailRegis.text, "" + tPasswordRegis.text, "" + tUsernameRegis.text, "" + tnipnis.text, "" + tnamaLengkap.text);
    }
    /// <summary>
    /// On "success" the confirmation goes to the login panel's info text, because the view moves
    /// from register to login. Any other result leaves the register panel open and shows the
    /// server's message.
    /// </summary>
    public void OnRegisterResult(ServerResponds res)
    {
        Debug.Log(res.result);
        if (res.result.Equals("success"))
        {
            tInfoLogin.gameObject.SetActive(true);
            tInfoLogin.text = "<color=green>Succesfull Register!</color>";
            panelInit.gameObject.SetActive(true);
            panelRegis.gameObject.SetActive(false);
            panelLogin.gameObject.SetActive(true);
            Debug.Log("Succescasc");
        }
        else
        {
            tInfoRegis.gameObject.SetActive(true);
            tInfoRegis.text = res.message;
        }
    }

    /// <summary>
    /// Swaps the login panel for the logged-in panel; the Debug.Log calls only trace each step.
    /// </summary>
    public void RT()
    {
        Debug.Log("e3");
        panelInit.SetActive(false);
        Debug.Log("e4");
        panelAlreadyLogin.gameObject.SetActive(true);
        Debug.Log("e5");
        panelLogin.gameObject.SetActive(false);
        Debug.Log("e6");
    }

    public void OnTokenResult(TokenResponse res)
    {
        // On a matching result the token is saved, user info is requested with it, and the
        // logged-in panel opens. Otherwise the server message shows on the login panel.
        if (res.result.Equals("succes"))
        {
            PlayerPrefs.SetString("token", res.token);
            AuthManager.instance.GetUserInfo(res.token);
            RT();
        }
        else
        {
            tInfoLogin.gameObject.SetActive(true);
            tInfoLogin.text = res.message;
        }
    }

    public void SetUsernameAndAvatar(UserInfo res)
    {
        // A failed lookup is treated as an invalid saved login: the panel returns to init and the
        // token is overwritten.
        if (res.result.Equals("succes"))
        {
            tUsername.text = res.nama_lengkap;
        }
        else
        {
            panelAlreadyLogin.gameObject.SetActive(false);
            panelInit.gameObject.SetActive(true);
            PlayerPrefs.SetString("token", null);
        }
    }
}
