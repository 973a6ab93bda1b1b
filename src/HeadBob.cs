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
        defaultPosY = transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (controller.ismoving)
        {
            timer += Time.deltaTime * walkingBobbingSpeed;
            transform.localPosition = new Vector3(transform.localPosition.x, defaultPosY + Mathf.Sin(timer) * bobbingAmount, transform.localPosition.z);

        }
        else
        {
            timer = 0;
            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(transform.localPosition.y, defaultPosY, Time.deltaTime * walkingBobbingSpeed), transform.localPosition.z);

        }
    }
}
