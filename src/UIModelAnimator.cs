/*
 * Poses a display model at a recorded moment of a kill. It restores the blend values and the
 * animator state and time, then stops the animator there, and can widen the outline on the model's
 * renderers.
 */
using UnityEngine;

/// <summary>
/// UI展示用模型的动画控制：在结算/战利品界面把恐龙定格在被击中的那一刻，并开启描边高亮
/// </summary>
public class UIModelAnimator : MonoBehaviour
{
    public Animator anim;
    /// <summary>
    /// 描边宽度（描边材质的_OutlineWidth）
    /// </summary>
    public float outlineWidth = 0.02f;

    /// <summary>
    /// 按击杀记录设置动画参数和状态，并定格该帧
    /// </summary>
    public void SetAnimationMoment(KillAnimalRecord record)
    {
        anim.speed = 1f;
        anim.SetFloat("MoveBlend", record.moveBlend);
        anim.SetFloat("ActionBlend", record.actionBlend);
        anim.Play(record.animatorStateInfo.fullPathHash, 0, record.animatorStateInfo.normalizedTime);
        // Evaluates the pose immediately, so the frame is applied before speed 0 freezes it.
        anim.Update(0f);
        // 定格在该时刻
        anim.speed = 0f;
    }

    /// <summary>
    /// 开启描边效果
    /// </summary>
    public void SetOutlineEffect()
    {
        Renderer[] renderers = GetComponentsInChildren<Renderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            // Only active child renderers are found, with the default GetComponentsInChildren
            // call.
            renderers[i].material.SetFloat("_OutlineWidth", outlineWidth);
        }
    }
}
