// Stand-in for the Unity engine: UnityEngine.EventSystems (event system, pointer data, raycast results, handlers).
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public class EventSystem : UIBehaviour
    {
        private static EventSystem s_Current;

        public static EventSystem current
        {
            get
            {
                if (s_Current != null && s_Current.isActiveAndEnabled) return s_Current;
                s_Current = null;
                foreach (var go in PlayerLoop.Objects)
                {
                    if (go == null || !go.activeInHierarchy) continue;
                    var es = go.GetComponent<EventSystem>();
                    if (es != null && es.enabled)
                    {
                        s_Current = es;
                        break;
                    }
                }
                return s_Current;
            }
        }
    }

    public class PointerEventData
    {
        /// <summary>
        /// The event system argument is ignored and not stored, whereas Unity's pointer event data
        /// keeps the event system it was made for.
        /// </summary>
        public PointerEventData(EventSystem eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } set { m_GameObject = value; } }
    }
}
