/*
 * Bobs a camera up and down while the sibling PlayerOfflineCharacterController reports movement,
 * and eases it back to its resting height, read once in Start, when movement stops.
 */
using UnityEngine;

public class OfflineHeadBob : MonoBehaviour
{
    public float walkingBobbingSpeed = 14f;
    public float bobbingAmount = 0.05f;
    PlayerOfflineCharacterController controller;
    float defaultPosY;
    float timer;

    [SerializeField] GameObject Targetcamera;
    // Start is called before the first frame update
    void Start()
    {
        controller = GetComponent<PlayerOfflineCharacterController>();
        defaultPosY = Targetcamera.transform.localPosition.y;
    }

    // Update is called once per frame
    void Update()
    {
        if (controller.ismoving)
        {
            timer += Time.deltaTime * walkingBobbingSpeed;
            // Height is defaultPosY plus a sine of the accumulated timer, so at the default speed
            // one full bob takes about 2π/14 ≈ 0.45 seconds.
            Targetcamera.transform.localPosition = new Vector3(Targetcamera.transform.localPosition.x, defaultPosY + Mathf.Sin(timer) * bobbingAmount, Targetcamera.transform.localPosition.z);
        }
        else
        {
        
            // Since sin(0) is 0, the next bob starts from the resting height rather than
            // mid-swing.
            timer = 0;
            Targetcamera.transform.localPosition = new Vector3(Targetcamera.transform.localPosition.x, Mathf.Lerp(Targetcamera.transform.localPosition.y, defaultPosY, Time.deltaTime * walkingBobbingSpeed), Targetcamera.transform.localPosition.z);
        }
    }
}
