using UnityEngine;

/// <summary>The third-person camera: follows its target from behind and above, looking at it.</summary>
public class TPSCamera : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 2.5f, -4f);

    public void SetTarget(GameObject target)
    {
        this.target = target.transform;
    }

    void LateUpdate()
    {
        if (target == null) return;
        transform.position = target.position + target.rotation * offset;
        transform.LookAt(target);
    }
}
