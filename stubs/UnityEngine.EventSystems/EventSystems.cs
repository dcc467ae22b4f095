// Stand-in for Unity's UnityEngine.EventSystems (pointer event data, handler interfaces), written
// for this project.
// What it really does: PointerEventData carries the positions a caller fills in; the handler
// interfaces are the ones the game implements.
// There is no event system dispatching touches: a host or test calls the handlers directly.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary>Screen position where the press started.</summary>
        public Vector2 pressPosition;

        /// <summary>Current screen position.</summary>
        public Vector2 position;

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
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
