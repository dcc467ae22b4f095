// Stand-in for Unity's UI graphics (Graphic, Image, RawImage, Mask), written for
// this project.
// What it really does: keeps the values the game sets and reads (colour, sprite, fill amount) on
// components of a UI object. Nothing is drawn; SetNativeSize leaves the size as it is, since sprites
// here carry no pixel size.
namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        Color graphicColor = Color.white;

        public virtual Color color
        {
            get { return graphicColor; }
            set { graphicColor = value; }
        }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }
    }

    public class Image : Graphic, ICanvasRaycastFilter
    {
        float imageFillAmount = 1f;

        public Sprite sprite { get; set; }

        /// <summary>0..1, clamped as in Unity.</summary>
        public float fillAmount
        {
            get { return imageFillAmount; }
            set { imageFillAmount = Mathf.Clamp01(value); }
        }

        public virtual void SetNativeSize()
        {
        }

        public virtual bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return true;
        }
    }

    public class RawImage : Graphic
    {
    }

    [RequireComponent(typeof(RectTransform))]
    public class Mask : MonoBehaviour
    {
    }
}
