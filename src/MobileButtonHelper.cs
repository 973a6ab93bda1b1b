using UnityEngine;

/// <summary>
/// The mobile buttons: jump and sprint held down and let go, and the camera switch, forwarded to the
/// world's PlayerInput or, in the minigame, to the PlayerOfflineInput.
/// </summary>
public class MobileButtonHelper : MonoBehaviour
{
    public PlayerInput playerInput;
    public PlayerOfflineInput playerOfflineInput;

    public void JumpDown()
    {
        if (playerInput != null) playerInput.ButtonJump();
        else playerOfflineInput.ButtonJump();
    }

    public void JumpUp()
    {
        if (playerInput != null) playerInput.UnJump();
        else playerOfflineInput.UnJump();
    }

    public void SprintDown()
    {
        if (playerInput != null) playerInput.ButtonSprint();
        else playerOfflineInput.ButtonSprint();
    }

    public void SprintUp()
    {
        if (playerInput != null) playerInput.UnSprint();
        else playerOfflineInput.UnSprint();
    }

    public void SwitchCamera()
    {
        if (playerInput != null) playerInput.ButtonSwitchCamera();
    }
}
