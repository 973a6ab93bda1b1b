// SKELETON
using UnityEngine;
public class TPSCamera : MonoBehaviour
{
    public void SetTarget(GameObject target) { }
}
