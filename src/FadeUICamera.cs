/*
 * Tweens a private range value with DOTween and copies it into the child FadeUI's Range on each
 * update. Every new fade first kills the running one through the id this, so fades never run at
 * the same time.
 */
using System;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// 切场景用的全屏渐变：FadeIn遮住屏幕（Range到1），FadeOut露出（Range到0）。跨场景保留。
/// </summary>
public class FadeUICamera : MonoSingletonBase<FadeUICamera>
{
    private IFade fade;
    private float range;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        fade = GetComponentInChildren<FadeUI>();
    }

    public override void Init()
    {

    }

    public void FadeIn(float duration, Action onComplete)
    {
        // If a later fade kills this one before it ends, onComplete is not called.
        DoFade(1f, duration).OnComplete(() => onComplete());
    }

    public void FadeOut(float duration)
    {
        DoFade(0f, duration);
    }

    private Tweener DoFade(float to, float duration)
    {
        DOTween.Kill(this);
        return DOTween.To(() => range, x =>
        {
            range = x;
            // 没有FadeUI子物体时只记进度
            if (fade != null)
            {
                fade.Range = x;
            }
        }, to, duration).SetId(this);
    }
}
