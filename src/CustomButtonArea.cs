using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CustomButtonArea : Image
{
    private Collider2D collider2d;

    /// <summary>
    /// Caches the sibling Collider2D once, which the raycast check below needs.
    /// </summary>
    void OnEnable()
    {
        if (collider2d == null)
        {
            collider2d = GetComponent<Collider2D>();
        }
    }

    /// <summary>
    /// A pointer hits this image only where the collider overlaps the given point, so the clickable
    /// area follows the collider's shape.
    /// </summary>
    public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
    {
        return collider2d.OverlapPoint(screenPoint);
    }
}
