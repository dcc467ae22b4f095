/*
 * Takes a bullet's camera callbacks, from the shot through hits to the bullet's destruction. Every
 * method here has an empty body, so calls in any order change nothing.
 */
using UnityEngine;

/// <summary>
/// 动作相机预设：子弹把开枪、发现、命中和飞过目标告诉它。镜头表现没有做，所以这些方法什么都不做。
/// </summary>
public class AS_ActionPreset : MonoBehaviour
{
    public void Shoot(GameObject bullet)
    {

    }

    public void FirstDetected(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {

    }

    public void TargetDetected(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {

    }

    public void TargetHited(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {

    }

    public void TargetQuickHited(AS_Bullet bullet, AS_BulletHiter hiter, Vector3 point)
    {

    }

    public void OnBulletDestroy()
    {

    }

    public void Clear()
    {

    }
}
