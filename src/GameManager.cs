using TMPro;
using UnityEngine;

/// <summary>
/// The world's HUD as the player scripts find it through _instace, and the player's control: off while
/// a panel, the chat, a teleport or a countdown has it, on again after; the H menu and the C tips.
/// </summary>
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
    public GameObject MenuUI;

    protected virtual void Awake()
    {
        _instace = this;
    }

    /// <summary>
    /// Control off. showCursor: a panel opens and needs the mouse, so _playerDisableControl is set
    /// (PlayerInput, Tab and the announcements wait) and the cursor is freed. stopPlayer: typing chat,
    /// teleporting or counting down, so the player's own input is switched off; the flag is left as it
    /// is (Tab still closes the chat) and so is the cursor. Either way the input is zeroed.
    /// </summary>
    public void DisableControll(bool showCursor, bool stopPlayer)
    {
        if (showCursor)
        {
            _playerDisableControl = true;
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
        SetPlayerInput(!stopPlayer);
    }

    public void EnableControll()
    {
        _playerDisableControl = false;
        SetPlayerInput(true);
        if (IsPC())
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
    }

    /// <summary>A gallery panel: the mouse is needed and the player stands still.</summary>
    public void DisableLikeGalery()
    {
        DisableControll(true, true);
    }

    /// <summary>H: the in-world menu open or closed; on PC its buttons need the cursor while it is open.</summary>
    public void SwitchMenu()
    {
        MenuUI.SetActive(!MenuUI.activeSelf);
        if (IsPC())
        {
            Cursor.lockState = MenuUI.activeSelf ? CursorLockMode.None : CursorLockMode.Locked;
            Cursor.visible = MenuUI.activeSelf;
        }
    }

    /// <summary>C: the PC control tips shown or hidden.</summary>
    public void SwitchPCControl()
    {
        WindowsControllTips.SetActive(!WindowsControllTips.activeSelf);
    }

    static bool IsPC()
    {
        return PlayerPrefs.GetInt("InputOption", 1) == (int)InputMode.MouseKeyboard;
    }

    /// <summary>Switches the player's input on or off with its values zeroed, so nothing held keeps it moving.</summary>
    protected virtual void SetPlayerInput(bool on)
    {
        if (_currentPlayer == null) return;
        var input = _currentPlayer.GetComponent<PlayerInput>();
        input.Horizontal = input.Vertical = input.CamH = input.CamV = 0;
        input.Jump = input.Sprint = false;
        input.enabled = on;
    }
}
