/*
 * Moves a transform on the horizontal plane by dir × speed × dt, then sets its height from a
 * downward raycast that hits an object tagged Terrain. SetAddSpeed sets a timed speed multiplier,
 * which UpdateFrame counts down each frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家移动马达：行走/自动奔跑速度、限时加速，并把玩家贴在地形(Tag "Terrain")上
/// </summary>
[Serializable]
public class FPSMotor
{
    //行走速度（摇杆推满时）
    public float walkSpeed = 4f;
    //自动奔跑速度
    public float runSpeed = 7f;
    //贴地检测：从头顶多高往下打射线
    public float groundCheckHeight = 100f;

    //限时加速比例（0.1 = 快10%）与剩余时间
    private float addSpeedRatio;
    private float addSpeedTime;

    private RaycastHit[] groundHits = new RaycastHit[8];

    /// <summary>
    /// 限时加速：durationSeconds 秒内速度乘以 (1 + ratio)；再次调用会刷新时间和比例，不叠加
    /// </summary>
    public void SetAddSpeed(float durationSeconds, float ratio)
    {
        addSpeedTime = durationSeconds;
        addSpeedRatio = ratio;
    }

    public void UpdateFrame(float dt)
    {
        // The timer keeps falling below zero; GetSpeed only tests whether it is above 0.
        addSpeedTime -= dt;
    }

    private float GetSpeed(bool isRun)
    {
        float speed = isRun ? runSpeed : walkSpeed;
        // Example: a walk speed of 4 with ratio 0.1 gives 4.4 while the boost lasts.
        return addSpeedTime > 0 ? speed * (1 + addSpeedRatio) : speed;
    }

    /// <summary>
    /// 在地面平面上按 dir（已水平、长度0~1）移动，然后贴地
    /// </summary>
    public void Move(Transform trans, Vector3 dir, bool isRun, float dt)
    {
        Vector3 pos = trans.position + dir * GetSpeed(isRun) * dt;
        trans.position = StickToGround(pos);
    }

    /// <summary>
    /// 取脚下 "Terrain" 的高度；下方没有地形时保持原高度
    /// </summary>
    public Vector3 StickToGround(Vector3 pos)
    {
        Vector3 origin = pos + Vector3.up * groundCheckHeight;
        // The ray starts 100 above pos and runs 200, so it reaches 100 below. It keeps at most 8
        // hits, and the first Terrain hit in the buffer sets the height.
        int num = Physics.RaycastNonAlloc(origin, -Vector3.up, groundHits, groundCheckHeight * 2, ~0);
        for (int i = 0; i < num; i++)
        {
            if (groundHits[i].transform.CompareTag("Terrain"))
            {
                pos.y = groundHits[i].point.y;
                break;
            }
        }
        return pos;
    }
}
