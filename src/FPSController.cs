/*
 * Each frame UpdateFrame counts down the motor's speed boost and checks for nearby trophies, and
 * FixedUpdateFrame moves the player by auto-run or joystick. Input callbacks only set moveInput,
 * isMoving and isAutoRun, while Aim turns yaw and pitch and ApplyRotation puts yaw on the body and
 * pitch on cameraTrans. BeAttack lowers curHp and ends the game through GameMgr at zero, and
 * Reborn restores it. cameraTrans must be set before Init(pos, rot), because ApplyRotation writes
 * to it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 第一人称玩家：挂在Tag为"Player"的物体上（同一物体上还有GunHanddle、MapIcon和第12层的碰撞体）。
/// 移动、视角、血量、死亡与复活；每帧由GameMgr驱动。
/// </summary>
public class FPSController : MonoSingletonBase<FPSController>
{
    public FPSMotor motor = new FPSMotor();

    /// <summary>
    /// 俯仰的镜头节点（CameraController所在物体）
    /// </summary>
    public Transform cameraTrans;

    //视角速度（度/单位触摸输入），再乘以设置里的灵敏度
    public float aimSpeed = 2f;
    //俯仰角限制
    public float minPitch = -60f;
    public float maxPitch = 60f;

    public float maxHp = 100f;
    /// <summary>
    /// 恐龙每次攻击的伤害（EnemyAnimalData没有伤害列）
    /// </summary>
    public float beAttackDamage = 25f;
    //离尸体多近可以查看战利品
    public float checkTrophyDistance = 10f;

    public bool isDead;

    private float curHp;
    private float yaw;
    private float pitch;
    private Vector2 moveInput;
    private bool isMoving;
    private bool isAutoRun;
    private EnemyAnimal trophyAnimal;

    public override void Init()
    {
        curHp = maxHp;
    }

    /// <summary>
    /// 按关卡文件放置玩家，并初始化身上的枪
    /// </summary>
    public void Init(Vector3 pos, Vector3 rot)
    {
        // Resets curHp to maxHp, so placing the player also heals them.
        Init();
        transform.position = motor.StickToGround(pos);
        yaw = rot.y;
        // rot.x is not clamped here, so a level pitch outside minPitch..maxPitch stays until the
        // next Aim.
        pitch = rot.x;
        ApplyRotation();

        GetComponent<GunHanddle>().Init();
    }

    public void UpdateFrame(float dt)
    {
        motor.UpdateFrame(dt);
        CheckTrophy();
    }

    public void FixedUpdateFrame(float fixedDt)
    {
        if (isDead)
        {
            return;
        }
        // 玩家只绕y轴转，前方和右方都是水平的
        if (isAutoRun)
        {
            // Auto-run overrides the joystick and always runs at runSpeed along the horizontal
            // forward.
            motor.Move(transform, transform.forward, true, fixedDt);
        }
        else if (isMoving)
        {
            Vector3 dir = transform.right * moveInput.x + transform.forward * moveInput.y;
            // 摇杆推得越多走得越快，最多为行走速度
            if (dir.sqrMagnitude > 1)
            {
                // Only lengths over 1 are cut: axis (1,1) has length √2 and becomes 1, while
                // (0.5,0) stays at half walk speed.
                dir = dir.normalized;
            }
            motor.Move(transform, dir, false, fixedDt);
        }
    }

    #region 输入
    //摇杆
    public void Move(Vector2 axis)
    {
        moveInput = axis;
    }

    public void OnMoveStart()
    {
        isMoving = true;
    }

    public void OnMoveEnd()
    {
        isMoving = false;
        moveInput = Vector2.zero;
    }

    //触摸板：x转身，y抬头/低头
    public void Aim(Vector2 delta)
    {
        if (isDead)
        {
            return;
        }
        float sensitive = SettingData.Instance.Sensitive;
        // Example: with aimSpeed 2 and sensitivity 1, a drag of 3 turns the player 6° right. yaw
        // is never wrapped into 0–360.
        yaw += delta.x * aimSpeed * sensitive;
        // Subtracting makes an upward drag lower the x angle, which tilts the camera up.
        pitch -= delta.y * aimSpeed * sensitive;
        pitch = Mathf.Clamp(pitch, minPitch, maxPitch);
        ApplyRotation();
    }

    public void AutoRunStart()
    {
        isAutoRun = true;
    }

    public void AutoRunEnd()
    {
        isAutoRun = false;
    }
    #endregion

    #region 受伤、死亡、复活
    /// <summary>
    /// 被恐龙攻击（Animal.Attack传入动物类型id）；没血时结束本局
    /// </summary>
    public void BeAttack(string animalId)
    {
        if (isDead)
        {
            return;
        }
        // With 100 HP and 25 damage, the fourth hit leaves 0, fails the > 0 test and kills.
        curHp -= beAttackDamage;
        Debug.Log(StringUtils.Format("被{0}攻击，剩余血量{1}", animalId, curHp));
        if (curHp > 0)
        {
            return;
        }
        curHp = 0;
        // isDead is set before GameEnd, so later attacks, aiming and movement are ignored until
        // Reborn.
        isDead = true;
        isAutoRun = false;
        OnMoveEnd();
        GameMgr.Instance.GameEnd();
    }

    public void Reborn()
    {
        // Only HP and isDead are restored; the player's position and movement flags stay as they
        // were.
        curHp = maxHp;
        isDead = false;
    }
    #endregion

    /// <summary>
    /// 靠近可查看的尸体时把它交给战利品界面，并显示查看按钮；离开后隐藏
    /// </summary>
    private void CheckTrophy()
    {
        EnemyAnimal nearest = null;
        // Squared distances avoid a square root: a 10 m range compares against 100.
        float minSqrDis = checkTrophyDistance * checkTrophyDistance;
        List<EnemyAnimal> animalList = AnimalMgr.Instance.GetEnemyAnimalList();
        for (int i = 0; i < animalList.Count; i++)
        {
            if (!animalList[i].CanCheckDeadInfo())
            {
                continue;
            }
            float sqrDis = (animalList[i].transform.position - transform.position).sqrMagnitude;
            // Because the bound shrinks to each match, the loop ends on the nearest corpse; on
            // equal distance the later one in the list wins.
            if (sqrDis <= minSqrDis)
            {
                minSqrDis = sqrDis;
                nearest = animalList[i];
            }
        }
        // The panel and button are touched only when the nearest corpse changes, not every frame.
        if (nearest == trophyAnimal)
        {
            return;
        }
        trophyAnimal = nearest;
        if (nearest != null)
        {
            TrophyPanel.Instance.SetData(nearest);
        }
        // When no corpse is near, nearest is null and the check button is hidden.
        GameUIPanel.Instance.SetCheckTrophyBtnState(nearest != null);
    }

    private void ApplyRotation()
    {
        transform.eulerAngles = new Vector3(0, yaw, 0);
        cameraTrans.localEulerAngles = new Vector3(pitch, 0, 0);
    }
}
