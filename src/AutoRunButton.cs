/*
 * Relays pointer hover enter and exit on this UI object to UnityEvents assigned in the Inspector,
 * and switches an Image between two assigned sprites to show whether auto-run is on.
 */
using UnityEngine.Events;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AutoRunButton : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    public OnPointerEnterHandler onPointerEnter;

    [SerializeField]
    public OnPointerExitHandler onPointerExit;
    [System.Serializable]
    public class OnPointerEnterHandler : UnityEvent { }

    [System.Serializable]
    public class OnPointerExitHandler : UnityEvent { }

    public Image image;
    public Sprite notrun;
    public Sprite run;
    public void OnPointerEnter(PointerEventData eventData)
    {
        onPointerEnter.Invoke();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        onPointerExit.Invoke();
    }

    public void SetSprite(bool isAutoRun)
    {
        // True picks the run sprite and false the notrun sprite, so an unassigned field leaves the
        // image with no sprite.
        image.sprite = isAutoRun ? run : notrun;
    }
}
