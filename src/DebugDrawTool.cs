/*
 * Draws scene-view debug lines for detection ranges: a green circle of 36 segments in trans's
 * rotated horizontal plane, a red line, and a yellow sector fanned around trans.forward.
 */
using UnityEngine;

/// <summary>
/// 调试绘制工具，在场景视图中用线段画出检测范围
/// </summary>
public static class DebugDrawTool
{
    /// <summary>
    /// 圆周的分段数
    /// </summary>
    private const int segments = 36;

    /// <summary>
    /// 以center为圆心、radius为半径，在trans的水平面上画圆
    /// </summary>
    public static void DrawCircle(Transform trans, Vector3 center, float radius)
    {
        // The circle starts at angle 0, which is radius along trans's local x. The loop runs i up
        // to 36, so with 10° per step the last point closes back on the first.
        Vector3 last = center + trans.rotation * new Vector3(radius, 0, 0);
        for (int i = 1; i <= segments; i++)
        {
            float rad = i * 360f / segments * Mathf.Deg2Rad;
            Vector3 point = center + trans.rotation * new Vector3(Mathf.Cos(rad) * radius, 0, Mathf.Sin(rad) * radius);
            Debug.DrawLine(last, point, Color.green);
            last = point;
        }
    }

    /// <summary>
    /// 画线段
    /// </summary>
    public static void DrawLine(Transform trans, Vector3 from, Vector3 to)
    {
        Debug.DrawLine(from, to, Color.red);
    }

    /// <summary>
    /// 画扇形：以trans的前方为中线，左右各angle度
    /// </summary>
    public static void DrawSector(Transform trans, Vector3 center, float angle, float radius)
    {
        // One segment per 10° of total sweep, with at least one. For angle 45 the count is 90/10 =
        // 9, so a = -45 + 10i.
        int count = Mathf.Max(1, Mathf.CeilToInt(angle * 2 / 10f));
        // Starting and ending at center makes the first and last lines the sector's two straight
        // edges.
        Vector3 last = center;
        for (int i = 0; i <= count; i++)
        {
            float a = -angle + i * angle * 2 / count;
            Vector3 point = center + Quaternion.AngleAxis(a, Vector3.up) * trans.forward * radius;
            Debug.DrawLine(last, point, Color.yellow);
            last = point;
        }
        Debug.DrawLine(last, center, Color.yellow);
    }
}
