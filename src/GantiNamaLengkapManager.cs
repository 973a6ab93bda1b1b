/*
 * Handles the change-full-name form. ChangeFullname checks email, password and new name in that
 * order and stops at the first empty one with a message. When all three are filled it remembers
 * the name and asks AuthManager to change it. The reply arrives through AuthManager's
 * onUserChangefullname event, subscribed in Start and removed in OnDestroy. A "failed" result is
 * shown as a wrong password; any other result switches to the confirmation panel showing the
 * remembered name.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GantiNamaLengkapManager : MonoBehaviour
{
    [Header("ChangeFullname UI")]

    public InputField tEmailChangeFullname;
    public InputField tPasswordChangeFullname;
    public InputField tnamalengkapChangeFullname;
    public TextMeshProUGUI tInfoChangeFullname;



    public GameObject okepanel;
    public GameObject changepanel;
    public TextMeshProUGUI okedesc;

    /// <summary>
    /// Captured when the request is sent, so the confirmation shows the submitted name even if the
    /// field is edited afterward.
    /// </summary>
    string lastfullname;

    void Start()
    {
        AuthManager.instance.onUserChangefullname += OnChangeFullname;

    }

    /// <summary>
    /// Unsubscribing keeps AuthManager from calling into this object after it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        AuthManager.instance.onUserChangefullname -= OnChangeFullname;
    }


    public void OnChangeFullname(ServerResponds res)
    {
        // Only "failed" is treated as an error; every other result value, including unexpected
        // ones, is shown as success.
        if (res.result == "failed" || res.result.Equals("failed"))
        {
            tInfoChangeFullname.gameObject.SetActive(true);
            tInfoChangeFullname.text = "Password Salah!";
           
        }
        else
        {
            changepanel.gameObject.SetActive(false);
            okepanel.gameObject.SetActive(true);
            okedesc.text = "Nama Lengkap Diganti Ke<br>" + lastfullname;
            
        }

        Debug.Log(res.result);
        Debug.Log(res.message);
    }


    public void ChangeFullname()
    {
        // Only one message is shown at a time, for the first empty field found.
        if (tEmailChangeFullname.text.Equals(null) || tEmailChangeFullname.text == "")
        {
            tInfoChangeFullname.gameObject.SetActive(true);
            tInfoChangeFullname.text = "Masukan Email!";
            return;

        }
        if (tPasswordChangeFullname.text.Equals(null) || tPasswordChangeFullname.text == "")
        {
            tInfoChangeFullname.gameObject.SetActive(true);
            tInfoChangeFullname.text = "Enter Password!";
            return;

        }

        if (tnamalengkapChangeFullname.text.Equals(null) || tnamalengkapChangeFullname.text == "")
        {
            tInfoChangeFullname.gameObject.SetActive(true);
            tInfoChangeFullname.text = "Masukan Nama Lengkap!";
            return;

        }
        lastfullname = tnamalengkapChangeFullname.text.ToString();
        AuthManager.instance.ChangeFullname(tEmailChangeFullname.text.ToString(), tPasswordChangeFullname.text.ToString(), tnamalengkapChangeFullname.text.ToString());
    }



}
