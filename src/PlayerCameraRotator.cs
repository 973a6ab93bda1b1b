/*
 * Pitches the owning client's camera object up and down from the vertical look value in
 * PlayerInput, while PlayerCharacterController turns the body for yaw. On the server the camera
 * object is destroyed and Awake removes this component. On clients that do not own the player, the
 * camera and audio listener are switched off and the component disables itself, so only the
 * owner's view renders and is heard.
 */
using FishNet.Object;
using UnityEngine;
using UnityEngine.UI;

public class PlayerCameraRotator : NetworkBehaviour
{
    float v;
    public float sensitifity;
    Quaternion finalRot;

    private PlayerInput _playerInput;

    /// <summary>
    /// Must carry a Camera and an AudioListener, because OnStartClient disables both on copies the
    /// client does not own.
    /// </summary>
    [SerializeField] public GameObject cameras;

    [SerializeField]private InputMode inputMode;
    [SerializeField]private float RotationSensitivityTouch;


    public override void OnStartServer()
    {
        base.OnStartServer();
        Debug.Log("Onstart server");
        Destroy(GetComponent<PlayerCameraRotator>().cameras);
    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        if (!base.IsOwner)
        {
            
            cameras.GetComponent<Camera>().enabled = false;
            cameras.GetComponent<AudioListener>().enabled = false;
            this.enabled = false;
        }
        else
        {
            // _playerInput is set only for the owner, so the owner check at the top of Update has
            // to stay ahead of any read of it.
            _playerInput = GetComponent<PlayerInput>();

        }        
    }

    

    private void Start()
    {
        // Reads the same PlayerPrefs key as the character controller, so body yaw and camera pitch
        // use the same input mode.
        inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);
    }

    void Update()
    {   
        if (!base.IsOwner) return;
        if(!this.enabled) return;

        // Rebuilds the local rotation with zero yaw, taking pitch and roll from the world Euler
        // angles, so the heading comes only from the parent body.
        if(cameras.transform.localRotation.y > 0 || cameras.transform.localRotation.y < 0)
        {
            cameras.transform.localRotation = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, 0, cameras.transform.rotation.eulerAngles.z);
        }
        if (inputMode == InputMode.MouseKeyboard)
        {
            v = _playerInput.CamV * sensitifity;
            // Rotating about Vector3.left makes a positive CamV tilt the view up. Example: CamV
            // 0.5, sensitifity 2 and deltaTime 0.02 give 0.5 × 2 × 0.02 × 150 = 3 degrees.
            cameras.transform.Rotate(Vector3.left, v * Time.deltaTime * 150);
            // Rebuilding the rotation with z set to 0 removes any roll the Rotate call introduced.
            finalRot = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, cameras.transform.rotation.eulerAngles.y, 0);
            cameras.transform.rotation = finalRot;

        }
        else
        {
            v = _playerInput.CamV;
            cameras.transform.Rotate(Vector3.left, v * Time.deltaTime * RotationSensitivityTouch);

            finalRot = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, cameras.transform.rotation.eulerAngles.y, 0);
            cameras.transform.rotation = finalRot;


        }

        // The yaw is zeroed again after rotating, so every frame ends with zero local yaw.
        if (cameras.transform.localRotation.y > 0 || cameras.transform.localRotation.y < 0)
        {
            cameras.transform.localRotation = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, 0, cameras.transform.rotation.eulerAngles.z);
        }


    }

    public override void Awake()
    {
        if (base.IsServer)
        {
            Destroy(this);
        }
    }
}
