using UnityEngine;

/// <summary>GameManager for the minigame scene: the same HUD and control, over the offline player.</summary>
public class MiniGame1GameManager : GameManager
{
    public static new MiniGame1GameManager _instace;

    protected override void Awake()
    {
        base.Awake();
        _instace = this;
    }

    protected override void SetPlayerInput(bool on)
    {
        var input = _currentPlayer.GetComponent<PlayerOfflineInput>();
        input.Horizontal = input.Vertical = input.CamH = input.CamV = 0;
        input.Jump = input.Sprint = false;
        input.enabled = on;
    }
}
