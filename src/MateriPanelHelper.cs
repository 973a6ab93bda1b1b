/*
 * Opens and closes a material panel, either with the P key or through a UI call, and locks player
 * controls while it is open. The page buttons appear only for a player whose role is "Dosen" and
 * only when the whiteboard's PDF is valid.
 */
using UnityEngine;

public class MateriPanelHelper : MonoBehaviour
{
    public WhiteboardManager whiteboardManager;
    public GameObject panel;
    public GameObject btnPrev;
    public GameObject btnNext;

    void Update()
    {
        // P only opens the panel; it is closed through Close, which restores the controls.
        if (Input.GetKeyDown(KeyCode.P))
        {
            if (!panel.activeSelf)
            {
                Open();
            }
            
        }
    }
    public void Open()
    {
        GameManager._instace.DisableControll(true, false);
        panel.SetActive(true);
        if (GameManager._instace._currentPlayer.GetComponent<PlayerStat>()._playerRoleClient.Equals("Dosen")
            && whiteboardManager.pdfDocument.IsValid)
        {
            EnableButton();
        }
        else
        {
            DisableButton();
        }
    }

    public void Close()
    {
        GameManager._instace.EnableControll();
        panel.SetActive(false);
    }

    public void EnableButton()
    {
        btnPrev.gameObject.SetActive(true);
        btnNext.gameObject.SetActive(true);
    }

    public void DisableButton()
    {
        btnPrev.gameObject.SetActive(false);
        btnNext.gameObject.SetActive(false);
    }
}
