using UnityEngine;

/// <summary>The mobile interact button: uses what the local player's camera points at.</summary>
public class ButtonInteractHelper : MonoBehaviour
{
    public PlayerRaycast Player;

    public void Interact()
    {
        Player.BtnInteract();
    }
}
