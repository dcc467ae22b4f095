/*
 * Uses SetTargetImage to choose the pass-through area; Unity's graphic raycasting then calls
 * IsRaycastLocationValid on this component for each hit test on the object.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 対象の Image の範囲内ではレイキャストを無効にし、
/// その範囲へのイベントを下にある UI 要素へ通過させます。
/// 対象が未設定の場合は通常どおりレイキャストを受け付けます。
/// </summary>
public class GuidanceEventPenetrate : MonoBehaviour, ICanvasRaycastFilter
{
    private Image _targetImage;

    public void SetTargetImage(Image target)
    {
        _targetImage = target;
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        if (_targetImage == null)
        {
            return true;
        }
        // The hit test goes through eventCamera, which is null for a screen-space overlay canvas.
        // A point inside the target's rectangle returns false, so the hit is rejected here.
        return !(RectTransformUtility.RectangleContainsScreenPoint(_targetImage.rectTransform, sp, eventCamera));
    }
}
