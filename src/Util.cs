/*
 * Stateless helpers for quadratic Bezier points, converting Unix seconds to and from DateTime
 * through a shared UTC epoch, and recursively visiting a transform tree.
 */
using System;
using UnityEngine;

/// <summary>
/// 通用工具方法
/// </summary>
public static class Util
{
    private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// 二次贝塞尔曲线，t从0到1由p0经p1控制到p2
    /// </summary>
    public static Vector3 BezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float u = 1 - t;
        // At t = 0.5 this gives 0.25·p0 + 0.5·p1 + 0.25·p2, so the curve bends toward p1 but does
        // not pass through it.
        return p0 * (u * u) + p1 * (2 * u * t) + p2 * (t * t);
    }

    /// <summary>
    /// 时间转时间戳（自1970-01-01 UTC起的秒数）；本地时间先转为UTC
    /// </summary>
    public static long DateTime2TimeStamp(DateTime dateTime)
    {
        // The long cast truncates fractional seconds. ToUniversalTime treats a DateTime of
        // Unspecified kind as local.
        return (long)(dateTime.ToUniversalTime() - epoch).TotalSeconds;
    }

    /// <summary>
    /// 时间戳（秒）转本地时间，与DateTime2TimeStamp互逆
    /// </summary>
    public static DateTime TimeStamp2DateTime(double timeStamp)
    {
        return epoch.AddSeconds(timeStamp).ToLocalTime();
    }

    /// <summary>
    /// 对root自身及其所有子孙节点执行action（深度优先）
    /// </summary>
    public static void DoForAllChild(Transform root, Action<Transform> action)
    {
        // The root is visited before its children (pre-order).
        action(root);
        for (int i = 0; i < root.childCount; i++)
        {
            DoForAllChild(root.GetChild(i), action);
        }
    }
}
