/*
 * Moves the owning client's character through a CharacterController using PlayerInput values, with
 * gravity, jumping, doubled speed while sprinting, and yaw in FPS mode. It also drives the Walk,
 * Run and Sit parameters on two animators. While Duduk is set, movement is frozen; any movement
 * axis clears it and places the player at _kursiOutPos. On the server, Awake destroys the
 * CharacterController, the CapsuleCollider and this component. On clients, the controller and
 * HeadBob stay enabled only for the owner or a host.
 */
using FishNet.Object;
using UnityEngine;

public class PlayerCharacterController : NetworkBehaviour
{
    private CharacterController _characterController;
    [SerializeField]
    private Camera _playerCam;    
    private PlayerInput _playerInput;

    [SerializeField]
    private float _moveRate;
    [SerializeField]
    private float _sprintRate;
    [SerializeField]
    private float _jumpSpeed;
    /// <summary>
    /// Vertical speed carried across frames: it is reset on the ground, then gravity is added to it
    /// each frame.
    /// </summary>
    private float _ySpeed;

    /// <summary>
    /// Indices 0 and 1 are written identically, so each array needs at least two entries.
    /// </summary>
    [SerializeField]
    private Animator[] _animator;
    [SerializeField]
    private FishNet.Component.Animating.NetworkAnimator[] _netAnimator;


    public bool ismoving;

    [SerializeField]private HeadBob _HeadBobber;
    [SerializeField]
    private InputMode inputMode;
    [SerializeField]
    private float RotationSensitivityTouch;

    public override void OnStartClient()
    {
        base.OnStartClient();
        _characterController.enabled = base.IsServer || (base.IsOwner);
        _HeadBobber.enabled = base.IsServer || (base.IsOwner);
    }

    private void Update()
    {
        if (!base.IsOwner) return;

        // A nonzero movement axis while seated stands the player up and moves them to _kursiOutPos
        // before the sit state is applied below.
        if(_playerInput.Horizontal > 0f || _playerInput.Horizontal < 0f || _playerInput.Vertical > 0f || _playerInput.Vertical < 0f)
        {
            if (_playerInput.Duduk)
            {
                _playerInput.Duduk = false;
                transform.position = _playerInput._kursiOutPos.position;
            }
        }

        if (_playerInput.Duduk)
        {
             _animator[0].SetBool("Sit", true);
            _animator[1].SetBool("Sit", true);
        }
        else
        {
            _animator[0].SetBool("Sit", false);
            _animator[1].SetBool("Sit", false);
        }
        // Disabling the controller while seated means Move is never called, so the seat position
        // is not disturbed.
        _characterController.enabled = !_playerInput.Duduk;
        if (_playerInput.Duduk) return; // Disable akses ke movement ketika pemain duduk


        // The reset comes before gravity is added, so a grounded frame still moves down slightly.
        // Example: -9.81 × 0.02 gives -0.196, which keeps isGrounded true on the next Move.
        if (_characterController.isGrounded) _ySpeed = 0f;
        _ySpeed += Physics.gravity.y * Time.deltaTime;

        if (_characterController.isGrounded && _playerInput.Jump)
        {
            _ySpeed = _jumpSpeed;

            // The triggers go through the NetworkAnimator components so they are synchronised,
            // unlike the SetBool calls on the plain animators.
            _netAnimator[1].SetTrigger("Jump");
            _netAnimator[0].SetTrigger("Jump");

        }

        float _moveMultiplier = _moveRate;

        if(_playerInput.Sprint)
        {
            // Sprint doubles the base rate: a _moveRate of 4 becomes 8 units per second.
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
                // Mouse yaw uses a fixed factor of 150: CamH 1 at deltaTime 0.016 turns the body
                // about 2.4 degrees.
                _characterController.transform.Rotate(Vector3.up, _playerInput.CamH * Time.deltaTime * 150);
            }
            else
            {
                _characterController.transform.Rotate(Vector3.up, _playerInput.CamH * Time.deltaTime * RotationSensitivityTouch);
            }
        }

        Vector3 _forwardDirection = _characterController.transform.forward;
        // The vertical part is dropped so horizontal motion stays on the ground plane.
        _forwardDirection.y = 0f;

        // Normalising keeps diagonal input at the same speed: (1,1) becomes length 1 times the
        // multiplier. Any nonzero analog input also reaches full speed. Gravity is added after
        // normalising so it is not scaled.
        _movementVector = ((_characterController.transform.right * _playerInput.Horizontal) + 
            (_forwardDirection * _playerInput.Vertical)).normalized * _moveMultiplier + new Vector3(0, _ySpeed, 0f);

        // Move takes a displacement, so the velocity is multiplied by deltaTime here.
        _characterController.Move(_movementVector * Time.deltaTime);

        // Only the horizontal components are checked, so jumping or falling in place leaves Walk
        // off.
        if (_movementVector.x > 0 || _movementVector.x < 0 || _movementVector.z > 0 || _movementVector.z < 0)
        {
            _playerInput.Duduk = false;
            ismoving = true;

            _animator[0].SetBool("Walk", true);
            _animator[1].SetBool("Walk", true);

        }
        else
        {
            ismoving = false;
            _animator[0].SetBool("Walk", false);
            _animator[1].SetBool("Walk", false);
        }

        if (ismoving && _playerInput.Sprint)
        {
            // The field of view is set every frame: 70 while moving with sprint held, 60
            // otherwise.
            _playerCam.fieldOfView = 70;

            _animator[0].SetBool("Run", true);
            _animator[1].SetBool("Run", true);
        }
        else
        {
            _playerCam.fieldOfView = 60;
            _animator[0].SetBool("Run", false);
            _animator[1].SetBool("Run", false);
        }


    }

    public override void Awake()
    {
        if(base.IsServer)
        {
            // Destroy takes effect at the end of the frame, so the lookups below still run on the
            // server copy.
            Destroy(GetComponent<CharacterController>());
            Destroy(GetComponent<CapsuleCollider>());
            Destroy(this);
        }

        _playerInput = GetComponent<PlayerInput>();
        _characterController = GetComponent<CharacterController>();
        _HeadBobber = GetComponent<HeadBob>();

        inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);

   
    }
}
