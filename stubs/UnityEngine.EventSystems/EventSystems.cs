// Stand-in for Unity's UnityEngine.EventSystems (UIBehaviour, pointer event data, handler
// interfaces), written for this project.
// What it really does: UIBehaviour is the MonoBehaviour base of the UI components; PointerEventData
// carries the positions a caller fills in; the handler interfaces are the ones the game implements.
// There is no event system dispatching touches: a host or test calls the handlers directly.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>Screen position where the press started.</summary>
        public Vector2 pressPosition;

        /// <summary>Current screen position.</summary>
        public Vector2 position;

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta;
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}
