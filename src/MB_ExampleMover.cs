/*
 * Each frame places the object at (5,5,5), scaling the chosen axis by sin(time).
 */
using UnityEngine;

public class MB_ExampleMover : MonoBehaviour
{
    public int axis;

    void Update()
    {
        Vector3 p = new Vector3(5, 5, 5); ;
        p[axis] *= Mathf.Sin(Time.time);
        transform.position = p;
    }
}
