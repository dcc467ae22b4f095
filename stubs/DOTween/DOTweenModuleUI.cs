// Stand-in for DOTween's UI module shortcuts (DOTweenModuleUI), written for this project.
// What it really does: tweens a Graphic's alpha and a RectTransform's anchored position through the
// tween engine in DOTween.cs.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new TweenerCore<float>(() => target.color.a, v =>
            {
                Color c = target.color;
                c.a = v;
                target.color = c;
            }, endValue, duration, Lerp.Float, (a, b) => a + b, target);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return new TweenerCore<Vector2>(() => target.anchoredPosition, v => target.anchoredPosition = v,
                endValue, duration, Lerp.V2, (a, b) => a + b, target);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3>(() => target.anchoredPosition3D, v => target.anchoredPosition3D = v,
                endValue, duration, Lerp.V3, (a, b) => a + b, target);
        }
    }
}
