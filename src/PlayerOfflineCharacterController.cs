/*
 * Offline character movement for the minigame: a CharacterController with gravity, jumping,
 * doubled speed while sprinting, and FPS yaw from PlayerOfflineInput, without animators or network
 * checks. Trigger contacts tagged Coin or Diamond destroy the pickup's grandparent object, report
 * to MiniGame1Controller and play a sound, but only while the game is not paused.
 */
using Michsky.MUIP;
using UnityEngine;

public class PlayerOfflineCharacterController : MonoBehaviour
{
    private CharacterController _characterController;
    [SerializeField]
    private Camera _playerCam;    
    private PlayerOfflineInput _playerInput;

    [SerializeField]private float _moveRate;
    [SerializeField]private float _sprintRate;
    [SerializeField]private float _jumpSpeed;

    public bool ismoving;
    /// <summary>
    /// Must be assigned in the inspector, since OnTriggerEnter reads ispause from it on every
    /// tagged contact.
    /// </summary>
    public MiniGame1Controller game1GameManager;
    private float _ySpeed;

    private OfflineHeadBob _HeadBobber;
    private InputMode inputMode;
    [SerializeField]
    private float RotationSensitivityTouch;

    public AudioSource audicling;
    private void Awake()
    {
        _playerInput = GetComponent<PlayerOfflineInput>();
        _characterController = GetComponent<CharacterController>();

        _HeadBobber = GetComponent<OfflineHeadBob>();

        inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log("dete");
        if(other.gameObject.CompareTag("Coin") && !game1GameManager.ispause)
        {
            // The trigger collider sits two levels below the pickup's root, so the root object is
            // destroyed.
            Destroy(other.transform.parent.parent.gameObject);
            game1GameManager.OnGotCoin();
            audicling.Play();
        }
        if (other.gameObject.CompareTag("Diamond") && !game1GameManager.ispause)
        {
            Destroy(other.transform.parent.parent.gameObject);
            game1GameManager.OnGotDiamond();
            audicling.Play();
        }
        
    }

    private void Update()
    {

        // The reset comes before gravity is added, so a grounded frame still pushes down one frame
        // of gravity, which keeps isGrounded true.
        if (_characterController.isGrounded) _ySpeed = 0f;
        _ySpeed += Physics.gravity.y * Time.deltaTime;

        if (_characterController.isGrounded && _playerInput.Jump)
        {
            _ySpeed = _jumpSpeed;
        }

        float _moveMultiplier = _moveRate;

        if(_playerInput.Sprint)
        {
            // Sprint doubles the base rate: a _moveRate of 5 becomes 10 units per second.
            _moveMultiplier = _moveRate * 2;
        }
        else
        {
            _moveMultiplier = _moveRate;
        }

        Vector3 _movementVector = Vector3.zero;
        if (_playerInput.cameraMode == CameraMode.FPS)
        {
            if (inputMode == InputMode.MouseKeyboard)
            {
                _characterController.transform.Rotate(Vector3.up, _playerInput.CamH * Time.deltaTime * 150);
            }
            else
            {
                _characterController.transform.Rotate(Vector3.up, _playerInput.CamH * Time.deltaTime * RotationSensitivityTouch);
            }
        }

        Vector3 _forwardDirection = _characterController.transform.forward;
        _forwardDirection.y = 0f;

        // Normalising gives diagonal keys the same speed as a single key, and gravity is added
        // afterwards so it is not scaled.
        _movementVector = ((_characterController.transform.right * _playerInput.Horizontal) + 
            (_forwardDirection * _playerInput.Vertical)).normalized * _moveMultiplier + new Vector3(0, _ySpeed, 0f);
        _characterController.Move(_movementVector * Time.deltaTime);

        // Only horizontal motion counts as moving, so a jump in place leaves ismoving false.
        if (_movementVector.x > 0 || _movementVector.x < 0 || _movementVector.z > 0 || _movementVector.z < 0)
        {
            _playerInput.Duduk = false;
            ismoving = true;
        }
        else
        {
            ismoving = false;
        }

        if (ismoving && _playerInput.Sprint)
        {
            // The field of view widens to 70 only while moving with sprint held, and returns to 60
            // on every other frame.
            _playerCam.fieldOfView = 70;
        }
        else
        {
            _playerCam.fieldOfView = 60;
        }


    }
}
