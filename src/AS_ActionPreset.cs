using UnityEngine;

/// <summary>
/// 动作相机预设：记录镜头要跟的子弹，以及目标的预测、发现和命中状态（不做表现）
/// </summary>
public class AS_ActionPreset : MonoBehaviour
{
    //跟随中的子弹
    public GameObject bullet;
    //开枪时预测会击杀
    public bool isFirstDetected;
    //飞行中看到目标
    public bool isTargetDetected;
    //已命中目标
    public bool isTargetHited;
    //发现后0.2秒内命中（快速命中镜头）
    public bool isQuickHit;

    public AS_BulletHiter target;
    public Vector3 targetPoint;

    /// <summary>
    /// 开枪：开始跟随这颗子弹
    /// </summary>
    public void Shoot(GameObject bullet)
    {
        Clear();
        this.bullet = bullet;
    }

    public void FirstDetected(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {
        isFirstDetected = true;
        SetTarget(hiter, point);
    }

    public void TargetDetected(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {
        isTargetDetected = true;
        SetTarget(hiter, point);
    }

    public void TargetHited(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {
        isTargetHited = true;
        isQuickHit = false;
        SetTarget(hiter, point);
    }

    public void TargetQuickHited(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {
        isTargetHited = true;
        isQuickHit = true;
        SetTarget(hiter, point);
    }

    /// <summary>
    /// 子弹回收：不再跟随子弹，命中状态留到Clear
    /// </summary>
    public void OnBulletDestroy()
    {
        bullet = null;
    }

    /// <summary>
    /// 子弹飞过目标后释放镜头
    /// </summary>
    public void Clear()
    {
        bullet = null;
        isFirstDetected = false;
        isTargetDetected = false;
        isTargetHited = false;
        isQuickHit = false;
        target = null;
        targetPoint = Vector3.zero;
    }

    private void SetTarget(AS_BulletHiter hiter, Vector3 point)
    {
        target = hiter;
        targetPoint = point;
    }
}
