/*
 * Passes pointer down, enter, begin-drag, drag and up events received on this object straight to
 * the assigned ETCJoystick. This lets the area covered by this object drive that joystick.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;

public class EtcJoystickExtension : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IDragHandler, IBeginDragHandler, IPointerUpHandler
{
    [SerializeField]
    public OnPointerDownHandler onPointerDown;
    [System.Serializable]
    public class OnPointerEnterHandler : UnityEvent { }

    [System.Serializable]
    public class OnPointerExitHandler : UnityEvent { }

    [System.Serializable]
    public class OnPointerDownHandler : UnityEvent { }

    /// <summary>
    /// Every handler calls into this field without a null check, so it has to be set before any
    /// pointer event reaches this object.
    /// </summary>
    public ETCJoystick ETCJoystick;
    public void OnPointerDown(PointerEventData eventData)
    {
        this.ETCJoystick.OnPointerDown(eventData);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        this.ETCJoystick.OnPointerEnter(eventData);
    }
    public void OnDrag(PointerEventData eventData)
    {
        this.ETCJoystick.OnDrag(eventData);
    }
    public void OnBeginDrag(PointerEventData eventData)
    {
        this.ETCJoystick.OnBeginDrag(eventData);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        this.ETCJoystick.OnPointerUp(eventData);
    }
}
