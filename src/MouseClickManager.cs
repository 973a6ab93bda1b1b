/*
 * On each left click, raycasts from the main camera through the cursor and logs the world point
 * hit, or (-1,-1,-1) when nothing is hit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MouseClickManager : MonoBehaviour
{

    void Update()
    {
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
