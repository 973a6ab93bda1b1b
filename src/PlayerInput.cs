/*
 * Gathers movement, look, jump and sprint values for the owning player each frame. Values come
 * from touch controls or keyboard and mouse, chosen by the saved InputOption preference. The
 * character controller, camera rotator and raycast read its public fields. Reading stops while the
 * chat is being typed in or GameManager disables control, so the last values stay in place. It
 * also switches between FPS and TPS camera UI, and on-screen buttons set Jump and Sprint through
 * the paired Button and Un methods.
 */
using FishNet.Object;
using UnityEngine;
using FishNet;
using FishNet.Onboarding;
using TMPro;
using Michsky.MUIP;

public class PlayerInput : NetworkBehaviour
{
    public float Horizontal;
    public float Vertical;
    public float CamH, CamV;

    public bool Jump;
    public bool Sprint;

    public bool Moving;
    /// <summary>
    /// PlayerCharacterController clears this when movement input arrives and then moves the player
    /// to _kursiOutPos.
    /// </summary>
    public bool Duduk;
    public InputMode _inputMode;
    public CameraMode cameraMode;

    private ChatSystem _chatSystem;

    private VariableJoystick joystick;

    public Transform _kursiOutPos;
    public void ButtonSwitchCamera()
    {
        // Each call flips between FPS and TPS, swapping the centre UI and the third-person camera
        // object. In mouse mode the cursor is relocked either way.
        switch (cameraMode)
        {
            case CameraMode.FPS:
                cameraMode = CameraMode.TPS;
                GameManager._instace.centerUI.gameObject.SetActive(false);
                GameManager._instace.tpsCam.gameObject.SetActive(true);
                if (_inputMode == InputMode.MouseKeyboard)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Debug.Log("Locking");
                }

                break;

            case CameraMode.TPS:
                cameraMode = CameraMode.FPS;
                GameManager._instace.centerUI.gameObject.SetActive(true);
                GameManager._instace.tpsCam.gameObject.SetActive(false);
                if (_inputMode == InputMode.MouseKeyboard)
                {
                    Cursor.lockState = CursorLockMode.Locked;
                    Debug.Log("Locking");
                }
                break;
        }
    }
    /// <summary>
    /// In mobile mode Update never writes Jump or Sprint, so these stay set until UnJump or
    /// UnSprint is called. In mouse mode Update overwrites them every frame.
    /// </summary>
    public void ButtonJump()
    {
         Jump = true;
    }
    public void UnJump()
    {
        Jump = false;
    }
    public void ButtonSprint()
    {
        Sprint = true;
    }
    public void UnSprint()
    {
        Sprint = false;
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
       if(_inputMode == InputMode.Mobile)
        {
            Debug.Log("Input is mobile");
            if(base.IsOwner)
            {
                GameManager._instace.MobileControlUI.SetActive(true);
                // Only the owner's instance is handed to the button helper, while the joystick and
                // tips are toggled for every instance that starts on this client.
                GameManager._instace.buttonHelper.playerInput = this;

            }
            joystick.gameObject.SetActive(true);
            GameManager._instace.WindowsControllTips.SetActive(false);
        }
       else
        {
            Debug.Log("Input is PC");
            GameManager._instace.MobileControlUI.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            joystick.gameObject.SetActive(false);
            GameManager._instace.WindowsControllTips.SetActive(true);
        }
        
    }

    private void Update()
    {
        // If Awake found no ChatSystem, the search is repeated each frame until one exists.
        if (_chatSystem == null)
        {
            _chatSystem = FindObjectOfType<ChatSystem>();

        }

        // The typing check returns before any input is read, so keys typed into the chat do not
        // move the player.
        if(_chatSystem.isUserTyping)
        { 
            return; 
        }
        
        if(!base.IsOwner)
        {
            return;
        }

        if(GameManager._instace._playerDisableControl)
        {
            return;
        }
        

        // The mobile path reads movement from the joystick and look from the "touch" touchpad, and
        // leaves Jump and Sprint to the on-screen buttons.
        if (_inputMode == InputMode.Mobile)
        {
            joystick.gameObject.SetActive(true);
            CamH = UltimateTouchpad.GetHorizontalAxis("touch");
            CamV = UltimateTouchpad.GetVerticalAxis("touch");
            Horizontal = joystick.Horizontal;
            Vertical = joystick.Vertical;
            Moving = joystick.isMoving;
        }
        else
        {
            joystick.gameObject.SetActive(false);
            // Raw axes give -1, 0 or 1 without smoothing, while the mouse axes give per-frame
            // deltas.
            Horizontal = Input.GetAxisRaw("Horizontal");
            Vertical = Input.GetAxisRaw("Vertical");
            CamH = Input.GetAxis("Mouse X");
            CamV = Input.GetAxis("Mouse Y");

            // GetButtonDown is true only on the frame the button is pressed, so each press yields
            // a one-frame jump request.
            Jump = Input.GetButtonDown("Jump");
            Sprint = Input.GetKey(KeyCode.LeftShift);
            if(Input.GetKeyDown(KeyCode.R))
            {
                ButtonSwitchCamera();
            }
        }

        // These hotkeys apply in both input modes: H toggles the menu and C calls SwitchPCControl.
        if(Input.GetKeyDown(KeyCode.H) && !GameManager._instace._playerDisableControl)
        {
            GameManager._instace.SwitchMenu();
        }
        if (Input.GetKeyDown(KeyCode.C) && !GameManager._instace._playerDisableControl)
        {
            GameManager._instace.SwitchPCControl();
        }
    }

    public override void Awake()
    {
        if (base.IsServer)
        {
            Destroy(this);
        }
        cameraMode = CameraMode.FPS;

        joystick = GameManager._instace.joystick;
        _inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);
        _chatSystem = FindObjectOfType<ChatSystem>();
        

    }


}
