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
    }

    public override void Init()
    {
        fade = GetComponentInChildren<FadeUI>();
    }

    public void FadeIn(float duration, Action onComplete)
    {
        DoFade(1f, duration, onComplete);
    }

    public void FadeOut(float duration, Action onComplete = null)
    {
        DoFade(0f, duration, onComplete);
    }

    private void DoFade(float to, float duration, Action onComplete)
    {
        if (fade == null)
        {
            fade = GetComponentInChildren<FadeUI>();
        }
        DOTween.Kill(this);
        DOTween.To(() => range, x =>
        {
            range = x;
            if (fade != null)
            {
                fade.Range = x;
            }
        }, to, duration).SetId(this).OnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }
}
