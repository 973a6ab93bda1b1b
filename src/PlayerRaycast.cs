/*
 * Each frame the owner's camera casts a ray up to 3 units ahead against layerMask. When the hit
 * object has an IInteractable, its tooltip is shown and interaction becomes possible. Interaction
 * fires from the mobile interact button or, in mouse mode, from left click, Return or Space.
 * OnStartClient registers the owner's instance with the interact button, the teleporter helper and
 * GameManager's current player. Other clients disable the component, and the server destroys it.
 */
using FishNet;
using FishNet.Managing;
using FishNet.Object;
using UnityEngine;

public class PlayerRaycast : NetworkBehaviour
{
    private PlayerInput _playerInput;
    /// <summary>
    /// Holds the last hit, which both interaction paths reuse instead of casting again.
    /// </summary>
    private RaycastHit _hitRaycast;
    public IInteractable _hitRaycastInteractable;
    public Camera _FpsCamera;

    /// <summary>
    /// Set only by the raycast in Update. It decides both whether interaction fires and whether the
    /// mobile button is shown.
    /// </summary>
    [SerializeField]private bool isCanInteract;
    public GameObject ButtnInteract;
    public LayerMask layerMask;

    void Start()
    {
        ButtnInteract = GameManager._instace.ButtonInteract;
        _playerInput = GetComponent<PlayerInput>();

    }

    public override void OnStartClient()
    {
        base.OnStartClient();
        // Copies the client does not own are disabled, so their Update never runs.
        enabled = base.IsOwner;
        if(base.IsOwner)
        {
            ButtnInteract = GameManager._instace.ButtonInteract;
            ButtnInteract.GetComponent<ButtonInteractHelper>().Player = this;
            GameManager._instace.teleporterHelper.playerRaycast = this;
            GameManager._instace._currentPlayer = gameObject;
        }
    }

    [Client]
    public void BtnInteract()
    {
        if(isCanInteract)
        {
            Debug.Log("Btn ");
            // Uses the hit stored by the most recent Update, which isCanInteract confirmed had an
            // IInteractable.
            _hitRaycast.transform.GetComponent<IInteractable>().Interact();
        }
        
    }

    [Client]
    public void HandlePcInput()
    {
        if (isCanInteract && _playerInput._inputMode == InputMode.MouseKeyboard)
        {
            if(Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
            {
                _hitRaycast.transform.GetComponent<IInteractable>().Interact();

            }
        }
    }

    [Client]
    private void UpdateButton()
    {
        if(_playerInput._inputMode == InputMode.Mobile)
        {
            ButtnInteract.gameObject.SetActive(isCanInteract);
        }
        else
        {
            ButtnInteract.gameObject.SetActive(false);
        }
    }

    [Client]
    private void Update()
    {
        if(!base.IsOwner)
        {
            return;
        }

        // The button state and PC input are handled before the raycast, so they act on the
        // previous frame's hit.
        UpdateButton();

        
        HandlePcInput();

        // TransformDirection(Vector3.forward) is the camera's own forward direction, and only hits
        // within 3 units count.
        if (Physics.Raycast(_FpsCamera.transform.position, _FpsCamera.transform.TransformDirection(Vector3.forward), out _hitRaycast, 3f, layerMask))
        {
            if (_hitRaycast.transform.GetComponent<IInteractable>() != null)
            {
                GameManager._instace._toolTipText.text = _hitRaycast.transform.GetComponent<IInteractable>()._interactToolip;
                isCanInteract = true;
            }
            else
            {
                // A hit without an IInteractable clears the tooltip just as a miss does.
                GameManager._instace._toolTipText.text = "";
                isCanInteract = false;
            }

        }
        else
        {
            GameManager._instace._toolTipText.text = "";
            isCanInteract = false;
        }
    }

    public override void Awake()
    {
        if(InstanceFinder.IsServer)
        {
            Destroy(this);
        }
    }
}
