/*
 * Base MonoBehaviour for animals. It holds health, speed, level and attack-shape settings and
 * provides empty virtual lifecycle hooks for subclasses to override. Init caches the transform,
 * picks the physics layer to scan and allocates the overlap buffer, so it must run before Attack.
 * Attack draws a debug sector and calls DetectAttackEnemy. That method collects colliders on the
 * scan layer within attackRange, keeps those inside attackAngle of the flattened forward
 * direction, and passes the string id to each hit target's FPSController.BeAttack.
 */
using System;
using UnityEngine;

/// <summary>
/// 动物基础类
/// </summary>
public class Animal : MonoBehaviour
{
    //是否被激活，可参与逻辑
    public bool isActive;

    public bool isDead;

    [HideInInspector]
    public Transform mTransform;
    /// <summary>
    /// 检测攻击对象的Layer
    /// </summary>
    protected int attackDetectLayer;
    /// <summary>
    /// Reusable hit buffer created with two slots in Init; OverlapSphereNonAlloc writes at most its
    /// length, so a single scan considers no more than two colliders.
    /// </summary>
    protected Collider[] detectObjList;


    /// <summary>
    /// This string id is what DetectAttackEnemy passes to FPSController.BeAttack; Init sets only
    /// id_int and leaves this field as it is.
    /// </summary>
    public string id;
    protected int id_int;
    /// <summary>
    /// 攻击范围
    /// </summary>
    public float attackRange;

    /// <summary>
    /// 攻击角度
    /// </summary>
    public float attackAngle;
    //血量
    private float m_Hp;
    /// <summary>
    /// 某lv下的最大血量
    /// </summary>
    public float maxHp;
    //移动速度,移动distanceNav值
    public float walkSpeed = 5f;
    public float crippleSpeed = 3f;
    public float runSpeed = 13f;
    //旋转速度
    public float rotateSpeed = 1.5f;
    /// <summary>
    /// 等级
    /// </summary>
    public int lv = 1;
    /// <summary>
    /// 最大等级
    /// </summary>
    protected int maxlv = 1;
    /// <summary>
    /// 大地图上的Icon
    /// </summary>
    public MapIconItem bigMapIconItem;
    public MapIconItem miniMapIconItem;
    /// <summary>
    /// 当前动物生命值，血量不能大于最大生命值
    /// </summary>
    public virtual float curHp
    {
        // Returns the stored value as last clamped; lowering maxHp later does not re-clamp it.
        get
        {
            return m_Hp;
        }
        set
        {
            m_Hp = value;
            // Clamped to [0, maxHp]; with maxHp 100, assigning 130 stores 100 and assigning -5
            // stores 0, so maxHp must be set before curHp or the value collapses to 0.
            m_Hp = Mathf.Clamp(m_Hp, 0, maxHp);
        }
    }
    /// <summary>
    /// 初始化动物id，是动物类型的ID+ 动物的创建编号
    /// </summary>
    /// <param name="id"></param>
    public virtual void Init(int id)
    {
        this.id_int = id;
        this.isActive = true;
        // GetDetectPos reads mTransform, so Attack before Init has no transform to read.
        this.mTransform = transform;
        // The layer index is turned into the mask 1 << 12 = 4096 in DetectAttackEnemy.
        attackDetectLayer = 12;//Animal
        // The buffer is created only on the first Init, so calling Init again on a reused animal
        // keeps the same array.
        if (detectObjList == null)
        {
            detectObjList = new Collider[2];
        }
    }
    /// <summary>
    /// 升级
    /// </summary>
    protected virtual void Upgrade()
    {

    }
    /// <summary>
    /// 被子弹命中回调
    /// </summary>
    /// <param name="bullets"></param>
    public virtual bool BeAttack(AS_Bullet bullet, AS_BulletHiter hitPart)
    {
        // The base class ignores hits and reports false; subclasses override this to apply damage.
        return false;
    }

    /// <summary>
    /// 攻击具体逻辑
    /// </summary>
    /// <returns></returns>
    public virtual void Attack()
    {
        DebugDrawTool.DrawSector(transform, GetDetectPos(), attackAngle, attackRange);
        // Passes attackAngle as a half-angle, so the effective cone is twice as wide.
        DetectAttackEnemy(attackRange, attackAngle);
    }

    /// <summary>
    /// 获取检测攻击对象的起始位置
    /// </summary>
    /// <returns></returns>
    protected virtual Vector3 GetDetectPos()
    {
        return mTransform.position;
    }

    protected virtual void DetectAttackEnemy(float _range, float _angle, Action<Animal> attackAction = null, Action<Animal> killAction = null)
    {
        // Returns how many buffer slots were filled; entries beyond hitCount may hold colliders
        // from an earlier scan and must not be read.
        int hitCount = Physics.OverlapSphereNonAlloc(GetDetectPos(), _range, detectObjList, (1 << attackDetectLayer));
        if (hitCount <= 0)
        {
            return;
        }
        Vector3 animalForword = mTransform.forward;
        // Zeroing y measures the angle in the horizontal plane only, so height differences between
        // the animal and the target do not affect the test.
        animalForword.y = 0;
        if (hitCount > 0)
        {
            for (int j = 0; j < hitCount; j++)
            {
                Vector3 toTarget = detectObjList[j].transform.position - GetDetectPos();
                toTarget.y = 0;
                float angle = Vector3.Angle(toTarget, animalForword);
                // Vector3.Angle is unsigned (0 to 180), so _angle 60 accepts targets up to 60
                // degrees to either side, a 120-degree cone.
                if (angle < _angle)
                {
                    // Every collider that passes the angle test is looked up for an FPSController
                    // and receives this animal's string id.
                    FPSController fPSController = detectObjList[j].GetComponent<FPSController>();
                    fPSController.BeAttack(id);
                }
            }
        }
    }
    /// <summary>
    /// 真正Update时调用
    /// </summary>
    /// <param name="deltaTime"></param>
    public virtual void OnUpdate(float deltaTime)
    {

    }
    /// <summary>
    /// 真正LateUpdate时调用
    /// </summary>
    /// <param name="deltaTime"></param>
    public virtual void OnLateUpdate(float deltaTime)
    {

    }
    /// <summary>
    /// 真正FixedUpdate时调用
    /// </summary>
    /// <param name="fixedDeltaTime"></param>
    public virtual void OnFixedUpdate(float fixedDeltaTime)
    {

    }
    public virtual void GamePause()
    {

    }
    public virtual void GameResume()
    {

    }
    public virtual void Reborn()
    {

    }
    public virtual void Dead()
    {

    }
    /// <summary>
    /// 控制影子显示对象
    /// 老影子效果
    /// </summary>
    /// <param name="show"></param>
    public virtual void ControlShadow(bool show)
    {

    }
}
