/*
 * Moves and turns a networked character using client-side prediction. On each network tick the
 * owner reconciles, reads its input and predicts the move locally. The server applies the move and
 * sends back the resulting position and rotation. Awake subscribes the tick handler and OnDestroy
 * removes it.
 */
using FishNet;
using FishNet.Object;
using FishNet.Object.Prediction;
using UnityEngine;

public class CharacterControllerServerAuthorative : NetworkBehaviour
{
    [SerializeField] private Animator _animator;
    PlayerInput _playerInput;
    private CharacterController _characterController;

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Non-owning clients keep the controller disabled, so only the server and the owner move
        // this character through it.
        _characterController.enabled = IsServer || IsOwner;
    }

    private void OnDestroy()
    {
        if (FishNet.InstanceFinder.TimeManager != null)
            FishNet.InstanceFinder.TimeManager.OnTick -= TimeManager_OnTick;
    }

    private void TimeManager_OnTick()
    {
        if (IsOwner)
        {
            // The owner reconciles before reading new input, so any server correction lands before
            // the next predicted move.
            Reconciliation(default, false);
            CheckInputLook(out MoveRotateData md);
            MoveAndRotate(md, false);
        }

        if (IsServer)
        {
        
            // The server passes default data and relies on the Replicate attribute to supply the
            // owner's input for this tick. The state is captured only after the move.
            MoveAndRotate(default, true);
            ReconcileData rd = new ReconcileData(transform.position, transform.rotation);
            Reconciliation(rd, true);
        }
    }

    private void CheckInputLook(out MoveRotateData md)
    {
        md = default;

        float horizontal = _playerInput.Horizontal;
        float vertical = _playerInput.Vertical;
        float h = _playerInput.CamH * GetComponent<PlayerCameraRotator>().sensitifity;

        // Movement
        if (h == 0f && horizontal == 0f && vertical == 0f)
            return;

        // This is reached only when some input is non-zero. If all three are exactly zero, md
        // stays default and nothing moves or turns.
        md = new MoveRotateData
        {
            Horizontal = horizontal,
            Vertical = vertical,
            h = h
        };
    }
    [SerializeField]
    private float _moveRate = 5f;

    [Replicate]
    private void MoveAndRotate(MoveRotateData md, bool asServer, bool replaying = false)
    {
        // The turn rate is 150 degrees per second per unit of h. With h = 1 and TickDelta 0.02,
        // the character turns 3 degrees this tick.
        _characterController.transform.Rotate(Vector3.up, md.h * (float)base.TimeManager.TickDelta * 150F);

        Vector3 transformForward = _characterController.transform.forward;
        Vector3 transformRight = _characterController.transform.right;

        transformForward.y = 0f;

        Vector3 forward = transformRight * md.Horizontal + transformForward * md.Vertical;
        // normalized keeps diagonal input at unit length, and zero input stays zero. Gravity is
        // added unscaled: with gravity y -9.81, _moveRate 5 and TickDelta 0.02, a forward step
        // moves 0.1 across and 0.981 down.
        Vector3 move = forward.normalized + new Vector3(0f, Physics.gravity.y, 0f);

        _characterController.Move(move * _moveRate * (float)base.TimeManager.TickDelta);

        // Only x and z count, because gravity always adds a y component.
        if (move.x > 0f || move.x < 0f || move.z > 0f || move.z < 0f)
        {
            _animator.SetBool("Walk", true); // walk
        }
        else
        {
            _animator.SetBool("Walk", false); // idle
        }
    }

    [Reconcile]
    private void Reconciliation(ReconcileData rd, bool asServer)
    {
        transform.position = rd.Position;
        transform.rotation = rd.Rotation;
    }

    // data send server to client
    public struct ReconcileData
    {
        public Vector3 Position;
        public Quaternion Rotation;

        public ReconcileData(Vector3 position, Quaternion rotation)
        {
            Position = position;
            Rotation = rotation;
        }
    }

    // data send client to server
    public struct MoveRotateData
    {
        public float Horizontal;
        public float Vertical;
        public float h; // h rotater
    }

    public override void Awake()
    {
        InstanceFinder.TimeManager.OnTick += TimeManager_OnTick;
        _characterController = GetComponent<CharacterController>();
        _playerInput = GetComponent<PlayerInput>();
    }
}
