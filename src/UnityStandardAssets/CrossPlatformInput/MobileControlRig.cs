/*
 * Whenever this component is enabled, including in the editor, it deactivates all of its direct
 * child objects. On Start it creates an EventSystem with a StandaloneInputModule if the scene has
 * none, so UI input still works.
 */
using UnityEngine.EventSystems;
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    [ExecuteInEditMode]
    public class MobileControlRig : MonoBehaviour
    {
        void OnEnable()
        {
            CheckEnableControlRig();
        }

        void Start()
        {
            if (FindObjectOfType<EventSystem>() == null)
            {
                var esys = new GameObject("EventSystem");
                esys.AddComponent<EventSystem>();
                esys.AddComponent<StandaloneInputModule>();
            }
        }

        void CheckEnableControlRig()
        {
            // The flag is always false here, so the children are hidden on every platform.
            EnableControlRig(false);
        }

        void EnableControlRig(bool enabled)
        {
            foreach (Transform t in transform)
            {
                t.gameObject.SetActive(enabled);
            }
        }
    }
}
