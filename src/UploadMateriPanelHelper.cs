/*
 * Shows an upload panel only when the current player's PlayerStat role is "Dosen". The panel opens
 * with the O key while it is hidden, or through Open. Opening fills in the classroom code and
 * password from PlayerPrefs and disables control through GameManager. Close re-enables control and
 * hides the panel.
 */
using TMPro;
using UnityEngine;

public class UploadMateriPanelHelper : MonoBehaviour
{
    public GameObject panel;

    public TextMeshProUGUI textCurentFileSelected, textCurentFile, textroomId, textroomPw;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.O) && !panel.activeSelf)
        {
            Open();
        }
    }

    public void Open()
    {
        if(GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen") || GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient == "Dosen")
        {
            // GetString returns an empty string for a missing key, so only the label is shown.
            textroomId.text = "Classroom Code:" + PlayerPrefs.GetString("room_meet_code");
            textroomPw.text = "Classroom Password:" + PlayerPrefs.GetString("room_meet_pw");
            GameManager._instace.DisableControll(true, false);
            panel.SetActive(true);
        }
    }

    public void Close()
    {
        GameManager._instace.EnableControll();
        panel.SetActive(false);
    }
}
