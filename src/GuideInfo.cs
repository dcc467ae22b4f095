using UnityEngine;

/// <summary>
/// 一步引导的目标信息：引导ID和需要高亮/点击的UI物体
/// </summary>
public class GuideInfo
{
    /// <summary>
    /// 引导ID
    /// </summary>
    public int id;
    /// <summary>
    /// 引导的目标UI，可为null（没有目标的引导）
    /// </summary>
    public RectTransform target;

    public GuideInfo(int id, RectTransform target)
    {
        this.id = id;
        this.target = target;
    }
}
