using UnityEngine;

/// <summary>
/// Component的扩展方法
/// </summary>
public static class ComponentExtensions
{
    /// <summary>
    /// 获取组件所在物体的RectTransform
    /// </summary>
    public static RectTransform rectTransform(this Component c)
    {
        return c.transform as RectTransform;
    }
}
