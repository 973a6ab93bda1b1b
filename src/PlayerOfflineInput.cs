/*
 * Reads movement, look, jump and sprint each frame for the single-player scene, from the joystick
 * and touchpad or from keyboard and mouse according to the saved InputOption. Start sets up the
 * minigame's mobile UI and cursor. The joystick and UI objects come from
 * MiniGame1GameManager._instace, which must exist before Start runs. Pressing H toggles the
 * minigame menu.
 */
using UnityEngine;

public class PlayerOfflineInput : MonoBehaviour
{
    public float Horizontal;
    public float Vertical;
    public float CamH, CamV;

    public bool Jump;
    public bool Sprint;

    public bool Moving;
    public bool Duduk;
    public InputMode _inputMode;
    public CameraMode cameraMode;

    private VariableJoystick joystick;
    
    
    /// <summary>
    /// In mobile mode Update leaves Jump and Sprint alone, so these stay set until UnJump or
    /// UnSprint is called.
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


    void Start()
    {
        cameraMode = CameraMode.FPS;

        joystick = MiniGame1GameManager._instace.joystick;
        _inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);

        if(_inputMode == InputMode.Mobile)
        {
            Debug.Log("Input is mobile");
            
            MiniGame1GameManager._instace.MobileControlUI.SetActive(true);
            // Hands this instance to the button helper so the on-screen controls can reach it.
            MiniGame1GameManager._instace.buttonHelper.playerOfflineInput = this;
    
            joystick.gameObject.SetActive(true);
            MiniGame1GameManager._instace.WindowsControllTips.SetActive(false);
        }
        else
        {
            Debug.Log("Input is PC");
            MiniGame1GameManager._instace.MobileControlUI.SetActive(false);
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
            joystick.gameObject.SetActive(false);
            MiniGame1GameManager._instace.WindowsControllTips.SetActive(true);
        }
        
    }

    private void Update()
    {
        if (_inputMode == InputMode.Mobile)
        {
            // The joystick is re-activated every frame while in mobile mode.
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
            Horizontal = Input.GetAxisRaw("Horizontal");
            Vertical = Input.GetAxisRaw("Vertical");
            CamH = Input.GetAxis("Mouse X");
            CamV = Input.GetAxis("Mouse Y");

            // GetButtonDown is true only on the press frame, so a held key does not repeat the
            // jump.
            Jump = Input.GetButtonDown("Jump");
            Sprint = Input.GetKey(KeyCode.LeftShift);
        }
        if(Input.GetKeyDown(KeyCode.H))
        {
            MiniGame1GameManager._instace.SwitchMenu();
        }

    }

}
