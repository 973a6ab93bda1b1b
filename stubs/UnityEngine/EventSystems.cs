// Stand-in for UnityEngine.EventSystems: the current EventSystem and its selected object, the input
// module, and UIBehaviour.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        protected virtual void OnRectTransformDimensionsChange() { }
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem last;
        public static EventSystem current { get => last != null ? last : (last = FindObjectOfType<EventSystem>()); set => last = value; }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject g) => currentSelectedGameObject = g;
    }

    public class BaseInputModule : UIBehaviour { }
    public class StandaloneInputModule : BaseInputModule { }
}
