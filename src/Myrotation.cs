/*
 * Copies this object's current Y Euler angle into YRot every frame.
 */
using UnityEngine;

public class Myrotation : MonoBehaviour
{
    public float YRot;
    void Update()
    {
        YRot = transform.eulerAngles.y;
    }
}
