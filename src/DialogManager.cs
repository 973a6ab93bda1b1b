/*
 * Plays one dialog line at a time, typewriter style, in a coroutine. PlayDialog refuses to start
 * while a line is playing. DialogEnum then shows the dialog UI and reveals characters at
 * dialogRateSpeed seconds each. The line ends in one of three ways: OK/Cancel buttons appear, the
 * game waits for a tap or click through isDialogDone and Update, or the dialog closes by itself.
 * After that the coroutine waits waitTime and invokes the callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

using UnityEngine.Events;

[System.Serializable]
public class OnDialogDone : UnityEvent
{

}

public class DialogManager : MonoBehaviour
{
    public float dialogRateSpeed=0.03f;
    public TextMeshProUGUI tName;
    public TextMeshProUGUI tDialog;

    public GameObject dialogUI;
    public GameObject mainUI;

    public List<GameObject> btn;
    public bool isplaying;
    public bool isDialogDone;

    /// <summary>
    /// iscontinue keeps the current text objects visible and skips the 1.2-second opening pause, so
    /// lines can be chained.
    /// </summary>
    public void PlayDialog(bool iscontinue,string sender, string dialog, bool showOKCancle,bool closedialogwhendone, OnDialogDone action, bool stopWhenDone, float waitTime)
    {
        if (!isplaying)
        {
            // Any exception from the gallery call is swallowed so the dialog still starts.
            try
            {
                GameManager._instace.DisableLikeGalery();
            }
            catch { }

            isDialogDone = false;
            Debug.Log("Startting");
            if (!iscontinue)
            {
                tDialog.gameObject.SetActive(false);
                tName.gameObject.SetActive(false);
            }


            isplaying = true;
            StartCoroutine(DialogEnum(iscontinue, sender,dialog, showOKCancle, closedialogwhendone, action, stopWhenDone, waitTime));
        }
    }

    private void Update()
    {
        if (isDialogDone)
        {
            // Any touch or left click closes the dialog once its text is finished and no buttons
            // are waiting.
            if (Input.touchCount > 0|| Input.GetMouseButtonDown(0))
            {
                CloseDialog();
            }
        }
    }

    public void ForceCloseDialog()
    {
        isDialogDone = false;
        dialogUI.gameObject.SetActive(false);
        mainUI.gameObject.SetActive(true);
        GameManager._instace.EnableControll();
    }

     void CloseDialog()
    {
        if (isDialogDone)
        {
            isDialogDone = false;
            dialogUI.gameObject.SetActive(false);
            mainUI.gameObject.SetActive(true);
            GameManager._instace.EnableControll();
        }
    }
    IEnumerator DialogEnum(bool iscontinue, string sender, string dialog, bool showOKCancle,bool closedialogwhendone, OnDialogDone actionWhenDone, bool stopWhenDone, float waitTime)
    {
        dialogUI.gameObject.SetActive(true);

        if (!iscontinue)
        {
            mainUI.gameObject.SetActive(false);
            dialogUI.gameObject.SetActive(true);
            yield return new WaitForSeconds(1.2f);
            tDialog.gameObject.SetActive(true);
            tName.gameObject.SetActive(true);
        }


        tName.text = "";
        tDialog.text = "";
        tName.text = sender;


        int count = 0;

        foreach (var c in dialog)
        {
            count++;

            // Pages break after 250 characters with a 2-second pause, then the box is cleared. For
            // a 600-character line, the first page shows characters 1–250, the next shows 251–501
            // and the last shows 502–600.
            if (count > 250)
            {
                yield return new WaitForSeconds(2f);
                tDialog.text = "";

                tDialog.text += c;
                yield return new WaitForSeconds(dialogRateSpeed);
                count = 0;
            }
            else
            {

                tDialog.text += c;
                yield return new WaitForSeconds(dialogRateSpeed);
            }

        }

        // With buttons shown, or with stopWhenDone set, isDialogDone stays false, so clicks don't
        // close the dialog.
        if (showOKCancle)
        {
            foreach (var b in btn)
            {
                b.gameObject.SetActive(true);
            }
        }
        else if(!stopWhenDone)
        {
            isDialogDone = true;
        }

        // isplaying is cleared before the close delay and callback wait, so a new PlayDialog can
        // start while this coroutine is still waiting.
        isplaying = false;

        if (closedialogwhendone)
        {
            yield return new WaitForSeconds(1f);
            ForceCloseDialog();

        }
        yield return new WaitForSeconds(waitTime);
        // This runs even when the dialog closed itself.
        actionWhenDone?.Invoke();
    }
}
