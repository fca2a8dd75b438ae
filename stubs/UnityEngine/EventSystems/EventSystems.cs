// Stand-in for the engine's event system: the current one, and whether the pointer is over the UI (false unless the host says so).
namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        /// <summary>Stand-in only: the host says the pointer is over a UI element.</summary>
        public static bool pointerOverUI;

        void OnEnable() { current = this; }

        public bool IsPointerOverGameObject() { return pointerOverUI; }

        public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
