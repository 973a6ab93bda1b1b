/*
 * Other scripts reach the dialogs through the static instance, which Awake sets, so it is null
 * until this object has woken; the confirm dialog keeps one pending action until Yes or No clears
 * it.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// The world's dialogs: a pop-up that OK closes, and a confirm dialog whose Yes runs the given action
/// and whose No only closes it.
/// </summary>
public class NotificationSystem : MonoBehaviour
{
    public static NotificationSystem instance;

    public GameObject popupPanel;
    public TextMeshProUGUI tPopupTitle;
    public TextMeshProUGUI tPopupMessage;

    public GameObject confirmPanel;
    public TextMeshProUGUI tConfirmTitle;
    public TextMeshProUGUI tConfirmMessage;

    private Action confirmAction;

    private void Awake()
    {
        instance = this;
    }

    public void ShowConfirmDialog(Action action, string title, string message)
    {
        // A second call before Yes or No replaces the earlier action, which then never runs.
        confirmAction = action;
        tConfirmTitle.text = title;
        tConfirmMessage.text = message;
        confirmPanel.gameObject.SetActive(true);
    }

    public void ShowPopUpDialog(string title, string message)
    {
        tPopupTitle.text = title;
        tPopupMessage.text = message;
        popupPanel.gameObject.SetActive(true);
    }

    public void ConfirmYes()
    {
        confirmPanel.gameObject.SetActive(false);
        // The action is cleared before it runs, so an action that opens a new confirm dialog keeps
        // that dialog's own action instead of having it wiped.
        Action action = confirmAction;
        confirmAction = null;
        action?.Invoke();
    }

    public void ConfirmNo()
    {
        confirmAction = null;
        confirmPanel.gameObject.SetActive(false);
    }

    public void ClosePopUp()
    {
        popupPanel.gameObject.SetActive(false);
    }
}
