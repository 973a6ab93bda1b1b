/*
 * Moves the player each frame. It runs a ground raycast, sets sprint or jog speed while easing the
 * camera's field of view, and moves horizontally relative to playerRoot. A second controller move
 * applies gravity and jumping, and a left click logs the clicked world point.
 */
using UnityEngine;


public class Player_Movement : MonoBehaviour
{
    public CharacterController controller;
    public Transform playerRoot;
    public float jogSpeed;
    public float sprintSpeed;
    public float currentspeed;
    public Camera playerCam;
    public float defaultFOV;
    public float sprintFOV;
    public float FOVChangeSpeed;
    public float playerWidth;
    public float currentPlayerHeight;
    public float defaultPlayerHeight;
    public float crouchPlayerHeight;
    public float crouchSpeed;
    public bool crouching = false;
    public KeyCode sprintKeyCode;
    public KeyCode crouchKeyCode;
    public KeyCode jumpKeyCode;

    Vector3 velocity;
    public float gravity;
    public float jumpHeight;

    public bool grounded;
    public LayerMask whatIsGround;
    public Transform groundCheck;
    public float groundCheckDistance;

    // Update is called once per frame
    void Update()
    {

        //Ground Check
        grounded = Physics.Raycast(groundCheck.position, groundCheck.TransformDirection(Vector3.down), out RaycastHit hit, groundCheckDistance, whatIsGround);
        //Sprint Function
        if (Input.GetKey(sprintKeyCode))
        {
            // Lerping by FOVChangeSpeed * deltaTime closes that fraction of the remaining gap each
            // frame. For example, going from 60 toward 70 with a factor of 0.1 gives 61, so the
            // change eases out.
            currentspeed = sprintSpeed;
            //Smoothly Change Camera FOV
            playerCam.fieldOfView = Mathf.Lerp(playerCam.fieldOfView, sprintFOV, FOVChangeSpeed * Time.deltaTime);
        }
        else
        {
            currentspeed = jogSpeed;
            //Smoothly Change Camera FOV
            playerCam.fieldOfView = Mathf.Lerp(playerCam.fieldOfView, defaultFOV, FOVChangeSpeed * Time.deltaTime);
        }
        //Movement Function
        float x = Input.GetAxis("Horizontal") * currentspeed;
        float z = Input.GetAxis("Vertical") * currentspeed;
        //Move Player State
        Vector3 move = playerRoot.forward * z + playerRoot.right * x;
        // Horizontal movement and vertical velocity are applied as two separate Move calls, each
        // scaled by deltaTime.
        controller.Move(move * Time.deltaTime); ;

        //Jump Function

        if (grounded && velocity.y < 0)
        {
            // While grounded and falling, a small constant downward speed keeps the controller
            // pressed to the ground instead of letting fall speed build up.
            velocity.y = -2f;
        }
        else
        {
            // gravity must be negative for velocity.y to grow downward while airborne.
            velocity.y += gravity * Time.deltaTime; //Gravity makes us faster
        }
        if (grounded && Input.GetKeyDown(jumpKeyCode))
        {
            // jumpHeight is used directly as the upward launch speed, not as a height.
            velocity.y = jumpHeight;
        }
        controller.Move(velocity * Time.deltaTime);

        if (Input.GetMouseButtonDown(0))
        {
            Vector3 _point = -Vector3.one;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out RaycastHit _rayCastHit))
            {
                _point = _rayCastHit.point;
            }
            Debug.Log(_point);
        }
    }
}
