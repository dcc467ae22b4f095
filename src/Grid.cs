/*
 * Lays out the active children in one row or column and tweens each child to its slot. Offsets
 * build up from zero in child order, so an inactive child takes no room.
 */
using DG.Tweening;
using UnityEngine;

/// <summary>
/// UI排列组件：把激活的子物体按顺序排成一列（或一行），并以动画移动到各自位置
/// </summary>
public class Grid : MonoBehaviour
{
    /// <summary>
    /// 横向排列，否则自上而下纵向排列
    /// </summary>
    public bool isHorizontal;
    /// <summary>
    /// 子物体之间的间隔
    /// </summary>
    public float spacing = 20f;

    /// <summary>
    /// 排列所有激活的子物体
    /// </summary>
    public void ApplySortEffect()
    {
        float offset = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            RectTransform rect = child.rectTransform();
            Vector2 pos = isHorizontal ? new Vector2(offset, 0) : new Vector2(0, -offset);
            // Example, vertical, with heights 100 and 80 and spacing 20: the slots are y 0 and
            // -120, and the next offset is 200.
            offset += (isHorizontal ? rect.sizeDelta.x : rect.sizeDelta.y) + spacing;
            // Earlier tweens are killed first, so repeated calls do not fight over the same child.
            rect.DOKill();
            rect.DOAnchorPos(pos, 0.3f).SetEase(Ease.OutBack);
        }
    }
}
