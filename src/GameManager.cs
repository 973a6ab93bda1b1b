// SKELETON (to be written by the world-managers work)
using TMPro;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager _instace;
    public GameObject _currentPlayer;
    public bool _playerDisableControl;
    public GameObject centerUI;
    public TPSCamera tpsCam;
    public GameObject MobileControlUI;
    public GameObject WindowsControllTips;
    public MobileButtonHelper buttonHelper;
    public VariableJoystick joystick;
    public GameObject ButtonInteract;
    public TeleporterHelper teleporterHelper;
    public TextMeshProUGUI _toolTipText;
    public ButtonEmoteHelper ButtonEmote;
    public void DisableControll(bool a, bool b) { }
    public void EnableControll() { }
    public void DisableLikeGalery() { }
    public void SwitchMenu() { }
    public void SwitchPCControl() { }
}
