/*
 * Bobs the camera while the player moves. Each frame that ismoving is true, a timer advances by
 * walkingBobbingSpeed and the camera's local y becomes its start height plus sin(timer) ×
 * bobbingAmount. For example, with a 1.6 start the camera swings between 1.55 and 1.65. When the
 * player stops, the timer resets and y eases back to the start height.
 */
using UnityEngine;

public class HeadBob : MonoBehaviour
{
    public PlayerCharacterController controller;
    public float walkingBobbingSpeed = 14f;
    public float bobbingAmount = 0.05f;

    private float defaultPosY = 0f;
    private float timer = 0f;
    [SerializeField]
    GameObject Camera;
    void Start()
    {
        controller = GetComponent<PlayerCharacterController>();
        defaultPosY = Camera.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (controller.ismoving)
        {
            timer += Time.deltaTime * walkingBobbingSpeed;
            Camera.transform.localPosition = new Vector3(Camera.transform.localPosition.x, defaultPosY + Mathf.Sin(timer) * bobbingAmount, Camera.transform.localPosition.z);

        }
        else
        {
            timer = 0;
            Camera.transform.localPosition = new Vector3(Camera.transform.localPosition.x, Mathf.Lerp(Camera.transform.localPosition.y, defaultPosY, Time.deltaTime * walkingBobbingSpeed), Camera.transform.localPosition.z);

        }
    }
}
