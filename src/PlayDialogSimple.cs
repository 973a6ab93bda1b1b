/*
 * Holds the settings for one dialog line and passes them all to a DialogManager when PlayDialog is
 * called; OpenSceneMinigame loads the scene named MiniGame1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayDialogSimple : MonoBehaviour
{
    public string caller = "adiio";
    public string dialog = "hallow hallow,namaku adalah adiidii ,sekarang btw ada event dan akan dapet hadia jika kamu juara 1 loh,apakah kamu mau bermain permainan itu??";
    public bool showOkCancle;
    public bool closedialogwhendone;
    public bool iscontinue;
    public bool stopWhenDone;

    public DialogManager dialogManager;
    public float WaitTime;

    [SerializeField]
    public OnDialogDone actionWhenDone;

    public void PlayDialog()
    {
        // Argument order must match DialogManager.PlayDialog's parameters, since several adjacent
        // arguments share the bool type.
        dialogManager.PlayDialog(iscontinue,caller, dialog,showOkCancle,closedialogwhendone,actionWhenDone, stopWhenDone,WaitTime);
    }
    public void OpenSceneMinigame()
    {
        SceneManager.LoadScene("MiniGame1");
    }
}
