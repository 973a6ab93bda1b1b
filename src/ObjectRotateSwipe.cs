/*
 * Spins this object about the vertical axis from a first-touch drag or a held left mouse button,
 * scaled by rotateSpeed.
 */
using UnityEngine;

public class ObjectRotateSwipe : MonoBehaviour
{
    Touch touch;
    Vector2 touchPosition;
    Quaternion rotationY;
    public float rotateSpeed;

    void Update()
    {
        if (Input.touchCount > 0)
        {
            touch = Input.GetTouch(0);

            if(touch.phase == TouchPhase.Moved)
            {
                rotationY = Quaternion.Euler(0f, -touch.deltaPosition.x * rotateSpeed, 0f);
                // Multiplying on the left applies the turn in world space, so a rightward drag
                // gives a negative Y angle.
                transform.rotation = rotationY * transform.rotation;
            }
        }

        if (Input.GetMouseButton(0))
        {
            float rotX = Input.GetAxis("Mouse X") * rotateSpeed;

            transform.Rotate(Vector3.down, rotX);
        }
    }
}
