/*
 * Single-player counterpart of the networked camera pitch. Each frame it pitches the camera object
 * from PlayerOfflineInput's vertical look, scaled by sensitifity times 150 for the mouse or by
 * RotationSensitivityTouch for touch, then clears roll and local yaw. No ownership checks are
 * made.
 */
using UnityEngine;

public class PlayerOfflineCameraRotator : MonoBehaviour
{
    float v;
    public float sensitifity;
    Quaternion finalRot;

    private PlayerOfflineInput _playerInput;

    [SerializeField] private GameObject cameras;

    [SerializeField]private InputMode inputMode;
    [SerializeField]
    private float RotationSensitivityTouch;

    void Start()
    {
        _playerInput = GetComponent<PlayerOfflineInput>();
        inputMode = (InputMode)PlayerPrefs.GetInt("InputOption",1);
    }

    void Update()
    {
        // Local yaw is zeroed before and after the rotation, so the heading comes only from the
        // body.
        if (cameras.transform.localRotation.y > 0 || cameras.transform.localRotation.y < 0)
        {
            cameras.transform.localRotation = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, 0, cameras.transform.rotation.eulerAngles.z);
        }
        if (inputMode == InputMode.MouseKeyboard)
        {
            v = _playerInput.CamV * sensitifity;
            // Example: CamV 1, sensitifity 1 and deltaTime 0.02 give 1 × 0.02 × 150 = 3 degrees
            // upward.
            cameras.transform.Rotate(Vector3.left, v * Time.deltaTime * 150);
            // Rebuilding the rotation with z set to 0 removes the roll left by Rotate.
            finalRot = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, cameras.transform.rotation.eulerAngles.y, 0);
            cameras.transform.rotation = finalRot;

        }
        else
        {
            v = _playerInput.CamV;
            // Touch input skips sensitifity and uses RotationSensitivityTouch as the whole scale
            // factor.
            cameras.transform.Rotate(Vector3.left, v * Time.deltaTime * RotationSensitivityTouch);

            finalRot = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, cameras.transform.rotation.eulerAngles.y, 0);
            cameras.transform.rotation = finalRot;


        }

        if (cameras.transform.localRotation.y > 0 || cameras.transform.localRotation.y < 0)
        {
            cameras.transform.localRotation = Quaternion.Euler(cameras.transform.rotation.eulerAngles.x, 0, cameras.transform.rotation.eulerAngles.z);
        }
    }
}
