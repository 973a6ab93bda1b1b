/*
 * Plays the guest dialog when there is no AuthManager, when the player is a guest, or when the
 * check throws; otherwise it plays the OK dialog.
 */
using UnityEngine;

public class MiniGameCheckAccount : MonoBehaviour
{
    public PlayDialogSimple GuestDialog;
    public PlayDialogSimple OKDialog;

    public void Check()
    {
        try
        {
            if (AuthManager.instance == null || AuthManager.instance.isGuest)
            {
                GuestDialog.PlayDialog();
            }
            else
            {
                OKDialog.PlayDialog();
            }
        }
        catch
        {
            GuestDialog.PlayDialog();
        }
    }
}
