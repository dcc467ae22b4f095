// Stand-in for Easy Touch Controls' on-screen controls (ETCBase, ETCJoystick, ETCTouchPad, ETCButton),
// written for this project. Global namespace, as the game uses them.
// What it really does: turns the pointer calls a host, a test or the game's relays make into the
// controls' UnityEvents, and ignores them while the control is not activated:
// - ETCJoystick: press -> onTouchStart; drag sets the axis (offset from the press point over
//   `radius`, at most length 1) and raises onMoveStart once; every frame while the axis is not zero it
//   raises onMove(axis), and OnPressUp while the stick is pushed up (axis.y > 0.5); release ->
//   onMoveEnd (if it moved) and onTouchUp.
// - ETCTouchPad: each drag raises onMove(pointer delta).
// - ETCButton: press raises onDown.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public abstract class ETCBase : MonoBehaviour
{
    /// <summary>When false the control ignores input.</summary>
    public bool activated = true;
}

public class ETCJoystick : ETCBase, IPointerEnterHandler, IDragHandler, IBeginDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [System.Serializable] public class OnMoveStartHandler : UnityEvent { }
    [System.Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }
    [System.Serializable] public class OnMoveEndHandler : UnityEvent { }
    [System.Serializable] public class OnTouchStartHandler : UnityEvent { }
    [System.Serializable] public class OnTouchUpHandler : UnityEvent { }
    [System.Serializable] public class OnDownUpHandler : UnityEvent { }

    public OnMoveStartHandler onMoveStart = new OnMoveStartHandler();
    public OnMoveHandler onMove = new OnMoveHandler();
    public OnMoveEndHandler onMoveEnd = new OnMoveEndHandler();
    public OnTouchStartHandler onTouchStart = new OnTouchStartHandler();
    public OnTouchUpHandler onTouchUp = new OnTouchUpHandler();
    public OnDownUpHandler OnPressUp = new OnDownUpHandler();

    /// <summary>Screen distance from the press point that gives a full axis.</summary>
    public float radius = 100f;

    bool touching;
    bool moving;
    Vector2 axis;

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!activated) return;
        touching = true;
        onTouchStart.Invoke();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!activated || !touching) return;
        Vector2 offset = new Vector2((eventData.position.x - eventData.pressPosition.x) / radius,
            (eventData.position.y - eventData.pressPosition.y) / radius);
        float length = Mathf.Sqrt(offset.x * offset.x + offset.y * offset.y);
        axis = length > 1f ? new Vector2(offset.x / length, offset.y / length) : offset;
        if (!moving && length > 0f)
        {
            moving = true;
            onMoveStart.Invoke();
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!touching) return;
        touching = false;
        axis = Vector2.zero;
        if (moving)
        {
            moving = false;
            onMoveEnd.Invoke();
        }
        onTouchUp.Invoke();
    }

    void Update()
    {
        if (!activated || !moving || (axis.x == 0f && axis.y == 0f)) return;
        onMove.Invoke(axis);
        if (axis.y > 0.5f) OnPressUp.Invoke();
    }
}

public class ETCTouchPad : ETCBase, IDragHandler
{
    [System.Serializable] public class OnMoveHandler : UnityEvent<Vector2> { }

    public OnMoveHandler onMove = new OnMoveHandler();

    public void OnDrag(PointerEventData eventData)
    {
        if (!activated) return;
        onMove.Invoke(eventData.delta);
    }
}

public class ETCButton : ETCBase, IPointerDownHandler
{
    [System.Serializable] public class OnDownHandler : UnityEvent { }

    public OnDownHandler onDown = new OnDownHandler();

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!activated) return;
        onDown.Invoke();
    }
}
