/*
 * Drives one hostile or wild animal in a hunting level. Init loads its stats from EnemyAnimalData,
 * applies player skill modifiers, then builds a state machine whose extra states depend on the
 * temperament (enemyAnimalType). Every late update it ticks cooldowns, senses the player, leaves
 * footprints or blood, bleeds and decays the quick-hunt score. Hits arrive through BeAttack and
 * can lead to Hurt, Cripple or Dead. A dead animal sinks through WaitForReborn, waits out
 * animalData.rebornTime and comes back through Reborn, which resets all runtime flags with
 * SetData. The After* callbacks and ChangeState's guards together decide the next state.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class EnemyAnimal : Animal
{
    public StateType curStateType;
    public AnimatorMgr animMgr;
    public Rigidbody rigidBody;
    public EnemyAnimalType enemyAnimalType;
    public AnimalType animalType;
    public Transform playerTrans;
    [HideInInspector]
    public Transform attackTarget;
    private FPSController player;
    [HideInInspector]
    public FootprintType footprintType;
    private Collider animalCollider;
    public MapAnimalSingleDataParam animalData;

    /// <summary>
    /// Seconds accumulated while hidden and waiting to respawn; compared against
    /// animalData.rebornTime.
    /// </summary>
    private float rebornCount;
    protected float modelScale;

    //Animal参数

    private float quickScoreDeltaTime = 0.5f;
    /// <summary>
    /// Built in SetFSM; the update methods skip it while it is null.
    /// </summary>
    protected FSM fsm;

    /// <summary>
    /// Set once the corpse starts sinking; BeAttack ignores hits and CanCheckDeadInfo turns false
    /// from then on.
    /// </summary>
    public bool isWaitForReborn;
    /// <summary>
    /// Sticky flag set whenever Chase (or Escape, below) is requested; CheckIsKnow then sends the
    /// animal straight back to that state. Only SetData clears it.
    /// </summary>
    private bool isChase;
    private bool isEscape;
    /// <summary>
    /// isHurt lets the Hurt reaction happen once per life; isHurtEnd stays false until AfterHurt,
    /// and ChangeState blocks leaving Hurt until then.
    /// </summary>
    private bool isHurt;    //受伤开关
    private bool isHurtEnd; //受伤状态结束
    private bool isCripple;
    /// <summary>
    /// Cooldowns counted down in OnLateUpdate; while positive, ChangeState refuses Care or Yell.
    /// </summary>
    private float careTime;
    private float yellCDTime;

    private float bleedTime;
    private float bleedDamageCountTime;
    private float bleedDamage;

    /// <summary>
    /// Cooldown between two sound-trace hints from CheckKnowPlayer, shortened by the
    /// Survival_AddHearing skill.
    /// </summary>
    private float knowPlayerTime = 20;
    /// <summary>
    /// Starts at 100 and loses one point every 0.5 s once the animal has been hit and more than 4 s
    /// have passed; QuickScoreUpdate does this.
    /// </summary>
    public float quickScore;
    private float quickScoreTime;
    private bool isQuickScore;
    /// <summary>
    /// Multiplier on the footprint interval, from the Survival_ReduceFootprintCT skill.
    /// </summary>
    private float reduceFootprintTimePercent = 1;

    #region 数值参数
    public float patrolRange;
    public float chaseRange;
    public float hearRange;
    public float visionRange;
    public float smellRange;
    private float knowPlayerRange;
    private float knowPlayerCountTime;
    public float escapeTime;
    public float patrolTime;
    public float idleTime;
    public float attackSpeed;
    public float intergrity;            //尸骸完整度
    public float killExp;               //经验
    private int killCoin;
    #endregion

    //容器
    public Transform effectParent;

    public MapIcon mapIcon;
    public MapIcon deadMapIcon;
    public KillAnimalRecord killAnimalRecord;

    //引用
    private AS_BulletHiter[] hitParts;
    /// <summary>
    /// Fixed buffer for CheckObstacle's non-allocating raycast, so at most three hits are looked at
    /// per cast.
    /// </summary>
    RaycastHit[] rayHitList = new RaycastHit[3];
    /// <summary>
    /// Bitmask of layers 8 and 11, used as the only layers CheckObstacle's raycast can hit.
    /// </summary>
    LayerMask obstacleLayer = (1 << 8) + (1 << 11);

    //内部变量
    private GamePSParam deadPs;

    private float detectCountTime;          //索敌时间
    private float footprintTime;            //足迹
    private float bloodTime;                //血迹
    /// <summary>
    /// Shared gate for both footprints and blood: after any mark it is reset to 3 s, so two marks
    /// are never spawned less than 3 s apart.
    /// </summary>
    private float traceTime;                //防止追击时大量足迹


    /// <summary>
    /// animalData must be set before calling Init(id), which reads it for spawn position, rotation
    /// and level.
    /// </summary>
    public virtual void Init(MapAnimalSingleDataParam animalParam)
    {
        animalData = animalParam;
        Init(animalData.animalId);
    }

    /// <summary>
    /// Order matters: rigidBody is fetched before SetData because SetData calls ResetFreeze, and
    /// SetData runs before SetFSM and the scaling because those read enemyAnimalType and
    /// modelScale.
    /// </summary>
    public override void Init(int id)
    {
        base.Init(id);
        this.id = id.ToString();

        rigidBody = GetComponent<Rigidbody>();
        animalCollider = GetComponent<Collider>();
        animMgr = GetComponentInChildren<AnimatorMgr>();
        SetData();

        //Lv
        if (animalData!=null)
        {
            transform.position = animalData.pos;
            transform.eulerAngles = animalData.rotate;
            lv = animalData.lv;
            // maxlv was just loaded by SetData. The integer Random.Range excludes its upper bound,
            // so with data level 2 and maxlv 5 the level is 2, 3 or 4.
            if (GameData.Instance.canReborn)
            {
                lv = UnityEngine.Random.Range(animalData.lv, maxlv);
            }
        }
        //初始化bulletHitPart
        hitParts = transform.GetComponentsInChildren<AS_BulletHiter>();
        for (int i = 0; i < hitParts.Length; i++)
        {
            hitParts[i].Init();
        }

        //初始化AnimatorMgr
        animMgr.Init(animMgr.GetComponent<Animator>());
        AnimatorEventMgr animMsgMgr = animMgr.GetComponent<AnimatorEventMgr>();
        animMsgMgr.Init(this);
        // modelScale comes from the table and scales only the animator child, not the root with
        // the collider.
        animMgr.transform.localScale = Vector3.one * modelScale;

        SetFSM();

        mapIcon = transform.GetComponent<MapIcon>();
    }

    /// <summary>
    /// Resets every runtime flag, timer and counter to its spawn value and reloads stats by id.
    /// Both Init and Reborn call it, so it is what makes a respawned animal behave like a new one.
    /// </summary>
    private void SetData()
    {
        ResetFreeze();
        quickScore = 100;
        quickScoreTime = 0f;
        isQuickScore = false;
        quickScoreDeltaTime = 0.5f;
        yellCDTime = 0;
        bleedTime = 0;
        bleedDamageCountTime = 0f;
        bleedDamage = 0;
        reduceFootprintTimePercent = 1;
        knowPlayerCountTime = 0;
        knowPlayerTime = 20;
        traceTime = 4f;
        footprintTime = GameScriptableObj.Instance.footprintShowTime;
        bloodTime = GameScriptableObj.Instance.bloodShowTime;
        isDead = false;
        isWaitForReborn = false;
        isHurt = false;
        isHurtEnd = false;
        isCripple = false;
        isEscape = false;
        isChase = false;
        SetLvData();
        maxlv = EnemyAnimalData.Instance.GetMaxLevel(id);
        animalType = EnemyAnimalData.Instance.GetAnimalType(id);
        attackRange = EnemyAnimalData.Instance.GetAttackRange(id);
        attackAngle = EnemyAnimalData.Instance.GetAttackAngle(id);
        attackSpeed = EnemyAnimalData.Instance.GetAttackSpeed(id);
        walkSpeed = EnemyAnimalData.Instance.GetWalkSpeed(id);
        runSpeed = EnemyAnimalData.Instance.GetRunSpeed(id);
        crippleSpeed = EnemyAnimalData.Instance.GetCrippleSpeed(id);
        rotateSpeed = EnemyAnimalData.Instance.GetRotateSpeed(id);
        enemyAnimalType = EnemyAnimalData.Instance.GetEnemyAnimalType(id);
        patrolRange = EnemyAnimalData.Instance.GetPatrolRange(id);
        chaseRange = EnemyAnimalData.Instance.GetChaseRange(id);
        escapeTime = EnemyAnimalData.Instance.GetEscapeTime(id);
        modelScale = EnemyAnimalData.Instance.GetModelScale(id);
        hearRange = EnemyAnimalData.Instance.GetHearingRange(id);
        visionRange = EnemyAnimalData.Instance.GetVisionRange(id);
        smellRange = EnemyAnimalData.Instance.GetSmellRange(id);
        patrolTime = EnemyAnimalData.Instance.GetPatrolTime(id);
        idleTime = EnemyAnimalData.Instance.GetIdleTime(id);
        footprintType = EnemyAnimalData.Instance.GetFootprintType(id);
        intergrity = EnemyAnimalData.Instance.GetIntergrity(id);
        knowPlayerRange = EnemyAnimalData.Instance.GetKnowPlayerRange(id);

        //技能对系统值的影响
        int skill1Lv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_ReducePlayerNoise);                //玩家技能：减少脚步声
        // Skill level 3 gives hearRange times 0.79, so the animal must be closer to hear the
        // player.
        hearRange *= (1- (skill1Lv * 0.07f));
        int skill2Lv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_ReduceFootprintCT);                //玩家技能：少足迹生成时间
        // Skill level 2 gives 0.9, so footprints appear 10% more often once the 3 s gate allows
        // them.
        reduceFootprintTimePercent = 1 - (skill2Lv * 0.05f);
        int skill3Lv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddCorpseIntegrity);               //玩家技能：增加尸骸完整度
        intergrity *= (1 + (skill3Lv * 0.1f));
        int skill4Lv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddHearing);                       //玩家技能：听觉范围增加10%
        // Skill level 2 turns the 20 s hint cooldown into 16 s.
        knowPlayerTime *= (1 - (skill4Lv * 0.1f));
    }

    /// <summary>
    /// Resets HP to full from the table; kill experience and coins are fixed at 100 here and can be
    /// changed by subclasses.
    /// </summary>
    protected virtual void SetLvData()
    {
        maxHp = EnemyAnimalData.Instance.GetHp(id);
        curHp = maxHp;
        killExp = 100;
        killCoin = 100;
    }

    /// <summary>
    /// Applies new level data only to a living animal at full HP, so a wounded one keeps its
    /// current HP.
    /// </summary>
    public virtual void RefreshLv()
    {
        if (isDead)
            return;
        if (curHp != maxHp)
            return;
        SetLvData();
    }

    protected override void Upgrade()
    {
        base.Upgrade();
        SetLvData();
    }

    /// <summary>
    /// Idle, Patrol, Motion, Hurt, Yell, Care and Death are common to every animal. Aggressive ones
    /// add Chase and Attack, Careful and Gentle ones add Escape, and Vigilant ones get all three.
    /// The first state is set through fsm directly, which skips the guards in ChangeState,
    /// including the one that reads player.
    /// </summary>
    protected virtual void SetFSM()
    {
        fsm = new FSM(this);
        fsm.registerState(new IdleState());
        fsm.registerState(new PatrolState());
        fsm.registerState(new MotionState());
        fsm.registerState(new HurtState());
        fsm.registerState(new YellState());
        fsm.registerState(new CareState());
        fsm.registerState(new DeathState());
        switch (enemyAnimalType)
        {
            case EnemyAnimalType.Aggressive:
                fsm.registerState(new ChaseState());
                fsm.registerState(new AttackState());
                break;
            case EnemyAnimalType.Careful:
            case EnemyAnimalType.Gentle:
                fsm.registerState(new EscapeState());
                break;
            case EnemyAnimalType.Vigilant:
                fsm.registerState(new EscapeState());
                fsm.registerState(new ChaseState());
                fsm.registerState(new AttackState());
                break;
        }
        fsm.changeState(StateType.Idle);
    }

    #region 初始化场景信息接口
    //注册人物
    public virtual void RegisterPlayer(FPSController player)
    {
        this.player = player;
        playerTrans = player.transform;
        attackTarget = playerTrans;
    }
    #endregion

    /// <summary>
    /// Called while attacking: a dead player sends the animal to Idle. Otherwise
    /// CheckAttackTargetDistance decides; it is true only when the target is both close and within
    /// 10 degrees of facing, so a near target off to the side also leads to Chase.
    /// </summary>
    public virtual void DoAttackAction()
    {
        if (player.isDead)
        {
            ChangeState(StateType.Idle);
            return;
        }
        bool inRange = CheckAttackTargetDistance();
        if (inRange)
        {
            animMgr.DoAttack();
        }
        else
        {
            ChangeDiffState(StateType.Chase);
        }
    }


    #region 受伤
    /// <summary>
    /// Returns true only when this hit kills. Damage is scaled in place on the bullet's gunData by
    /// the hit part's percent and then subtracted. Integrity drops only on the bullet's first
    /// animal hit. Bleeding keeps the larger per-tick damage but adds up durations: current 5 per
    /// tick and 4 s, with a bullet giving 3 and 6 s, results in 5 per tick for 10 s.
    /// </summary>
    public override bool BeAttack(AS_Bullet bullet, AS_BulletHiter hitPart)
    {
        if (GameData.Instance.isConclusion)
        {
            return false;
        }
        if (isDead || isActive == false || isWaitForReborn)
        {
            return false;
        }

        bullet.gunData.damage *= hitPart.hitPercent;
        curHp -= bullet.gunData.damage;
        if(bullet.isFirstHitAnimal)
        {
            intergrity -= bullet.gunData.integrityReduce;
        }
        bleedDamage = bleedDamage >= bullet.gunData.bleedDamage ? bleedDamage : bullet.gunData.bleedDamage;
        bleedTime += bullet.gunData.bleedTime;
        isQuickScore = true;

        //处理技能：使用手枪攻击后，增加一定时间的移动速度

        if (bullet.gunData.gunType == GunType.Handgun)
        {
            int skillLv = PlayerData.Instance.GetSkillPoint(SkillEffectType.Handgun_AddMoveSpeed);
            float speedUp = skillLv * 0.1f;

            if (speedUp != 0)
            {
                // Fires whenever a handgun hit lands and the skill level is nonzero; at level 2
                // the boost is 0.2.
                FPSController.Instance.motor.SetAddSpeed(5, speedUp);
            }
        }

        if (curHp <= 0)
        {
            Dead();
            return true;
        }

        //Hurt
        if (!isHurt && curHp <= maxHp * GameScriptableObj.Instance.hurtHpPercent)
        {
            // The Hurt reaction happens only the first time HP falls to the hurt threshold. The
            // body is frozen and the Hurt state then holds until AfterHurt. Other hits go to
            // BeAttackResponse.
            isHurt = true;
            isHurtEnd = false;
            ForceFreezeAll();
            ChangeState(StateType.Hurt);
        }
        else
        {
            BeAttackResponse();
        }
        //Cripple
        if (!isCripple && curHp <= maxHp * GameScriptableObj.Instance.crippleHpPercent)
        {
            // Crippling is one-way for this life: both speeds drop to crippleSpeed until SetData
            // reloads them on reborn.
            isCripple = true;
            walkSpeed = crippleSpeed;
            runSpeed = crippleSpeed;
            animMgr.Cripple();
        }
        return false;
    }
    #endregion

    #region 流血效果
    /// <summary>
    /// Deals bleedDamage once every 2 s of accumulated time while bleedTime remains. With 5 s of
    /// bleeding at 10 per tick, ticks land at 2 s and 4 s for 20 damage in total. The 1 s left in
    /// the counter carries over to the next bleed.
    /// </summary>
    private void Bleed(float dt)
    {
        if (isDead)
            return;
        if (bleedTime <= 0 || bleedDamage <= 0)
        {
            return;
        }
        bleedTime -= dt;
        bleedDamageCountTime += dt;
        if (bleedDamageCountTime >= 2)
        {
            bleedDamageCountTime = 0;
            curHp -= bleedDamage;
            if (curHp <= 0)
            {
                killAnimalRecord.animalId = int.Parse(id);
                killAnimalRecord.animalLv = lv;
                killAnimalRecord.deadType = DeadType.KillByBleed;
                killAnimalRecord.IntegrityRungs = intergrity;
                killAnimalRecord.expReward = EnemyAnimalData.Instance.GetExpReward(killAnimalRecord.animalId);
                killAnimalRecord.coinReward = EnemyAnimalData.Instance.GetCoinReward(killAnimalRecord.animalId);
                killAnimalRecord.quickHuntGrade = quickScore;

                // The kill list keeps at most seven records; the oldest is dropped first.
                if (GameData.Instance.killAnimalList.Count >= 7)
                {
                    GameData.Instance.killAnimalList.RemoveAt(0);
                }
                GameData.Instance.killAnimalList.Add(killAnimalRecord);

                Dead();
            }
            else
            {
                //Cripple
                if (!isCripple && curHp <= maxHp * GameScriptableObj.Instance.crippleHpPercent)
                {
                    isCripple = true;
                    walkSpeed = crippleSpeed;
                    runSpeed = crippleSpeed;
                    animMgr.Cripple();
                }
            }
        }
    }
    #endregion

    #region 速狩值更新
    /// <summary>
    /// quickScoreTime is only reset in SetData, so the 4 s grace counts from the first hit and
    /// later hits do not restart it.
    /// </summary>
    private void QuickScoreUpdate(float dt)
    {
        if (!isQuickScore || isDead || quickScore <= 0)
        {
            return;
        }
        quickScoreTime -= dt;
        if (quickScoreTime < -4)
        {
            quickScoreDeltaTime -= dt;
            if (quickScoreDeltaTime <= 0)
            {
                quickScoreDeltaTime = 0.5f;
                quickScore--;
            }
        }
    }
    #endregion

    /// <summary>
    /// ChangeState(Death) is called before isDead is set, because ChangeState does nothing once
    /// isDead is true. The dead map icon is only created outside free levels, and
    /// WaitForRebornImmediate recycles it under the same condition.
    /// </summary>
    public override void Dead()
    {
        if (isDead)
            return;
        base.Dead();
        ForceFreezeAll();
        ChangeState(StateType.Death);
        isDead = true;

        if(!DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId))
        {
            deadMapIcon = gameObject.AddComponent<MapIcon>();
            MapIconParam param = new MapIconParam
            {
                category = MapIconType.Dead,
                textureIcon = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "long-siwang"),
                iconScale = 1f,
                animal = this,
                isBlinking = false,
                state = MapIconState.Normal,
            };
            deadMapIcon.mapIconParam = param;

            BigMapSystem.Instance.CreateMapDinosaurDeadItem(deadMapIcon);
        }

        RewardMissionCheckManager.Instance.MissionCheck(MissionType.Kill_AllParts,int.Parse(id), 1);

        LevelMissionCheckManager.Instance.MissionCheck(int.Parse(id), 1);

        // The effect handle is kept in deadPs so that WaitForReborn can recycle it.
        deadPs = new GamePSParam("TX_dinosaur_over", -1, transform);
        GamePSPool.Instance.PlayPS(ref deadPs);

        //引导
        TimeManager.Instance.AddTimeTask(1,false, (() =>
          {
              GuideEvent.Instance.FirstTrophyGuideCheck();
          }));

    }

    private void ForceFreezeAll()
    {
        rigidBody.velocity = Vector3.zero;
        rigidBody.constraints = RigidbodyConstraints.FreezeAll;
    }

    /// <summary>
    /// Clears only the three position bits, so rotation stays frozen while the body can move again.
    /// </summary>
    public void ResetFreeze()
    {
        rigidBody.constraints = ~RigidbodyConstraints.FreezePosition;
    }

    #region 激活System和Dead后逻辑
    /// <summary>
    /// Within animalActiveDistance the animal is switched on. Beyond it, it is switched off and its
    /// map icons hidden, except while in Death, so a corpse stays in the scene.
    /// </summary>
    public virtual void CheckPlayerDistance()
    {
        if (IsPlayerInDis(GameScriptableObj.Instance.animalActiveDistance))
        {
            isActive = true;
            mTransform.gameObject.SetActive(true);
        }
        else
        {
            if (curStateType == StateType.Death)
                return;
            isActive = false;
            mTransform.gameObject.SetActive(false);

            if (bigMapIconItem != null)
                bigMapIconItem.gameObject.SetActive(false);

            if (miniMapIconItem != null)
                miniMapIconItem.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Measures from animalData.pos, the spawn point or where the last escape ended, not from the
    /// player. Beyond chaseRange the animal gives up and patrols. With chaseRange 30, a squared
    /// distance over 900 triggers this.
    /// </summary>
    public bool CheckChaseDistance()
    {
        float chaseDis = chaseRange * chaseRange;
        Vector3 selfPos = mTransform.position;
        Vector3 animalPos = animalData.pos;
        float dis = (selfPos - animalPos).sqrMagnitude;
        if (dis > chaseDis)
        {
            ChangeState(StateType.Patrol);
            return true;
        }
        return false;
    }

    public bool CheckAttackTargetDistance()
    {
        bool disEnough = false;
        bool angleEnough = false;
        bool tooClose = false;

        return CheckAttackTargetDistanceDetail(out disEnough, out angleEnough, out tooClose);
    }

    /// <summary>
    /// Besides the out flags, this has a side effect: if the target is in range and within 10
    /// degrees of facing, it switches to Attack (only if not already attacking) and returns true.
    /// tooClose compares squared distance with 3, so it means within about 1.73 units.
    /// </summary>
    public bool CheckAttackTargetDistanceDetail(out bool disEnough, out bool angleEnough, out bool tooClose)
    {
        disEnough = false;
        angleEnough = false;
        tooClose = false;
        if (attackTarget == null)
        {
            Debug.Log("No target!");
            return false;
        }
        float attackDis = attackRange * attackRange;
        Vector3 playerPos = attackTarget.position;
        Vector3 animalPos = mTransform.position;
        Vector3 dir = playerPos - animalPos;
        float dis = dir.sqrMagnitude;
        disEnough = dis < attackDis;

        Vector3 self = mTransform.forward;
        // Vertical components are zeroed so that height differences and the animal's pitch on a
        // slope do not affect the facing test.
        self.y = 0;
        dir.y = 0;
        float angle = Vector3.Angle(dir, self);
        angleEnough = angle < 10;
        if (disEnough && dis < 3)
        {
            tooClose = true;
        }
        if (disEnough)
        {
            if (angleEnough)
            {
                ChangeDiffState(StateType.Attack);
                return true;
            }

        }
        return false;
    }
    #endregion
    #region 状态事件
    /// <summary>
    /// Requests are dropped while inactive, dead or after conclusion; Chase is refused once the
    /// player is dead. While Hurt has not ended, only Death gets through. Care is blocked by its
    /// cooldown and during Yell, Escape or Attack, and Yell by its cooldown and during Hurt, Escape
    /// or Attack. Escape and Chase also set the sticky flags read by CheckIsKnow.
    /// </summary>
    public void ChangeState(StateType stateType)
    {
        if (!isActive || isDead)
            return;
        if (GameData.Instance.isConclusion)
        {
            return;
        }
        if (player.isDead && StateType.Chase == stateType)
        {
            return;
        }
        if (!isHurtEnd && curStateType == StateType.Hurt && stateType != StateType.Death)
        {
            return;
        }
        if (stateType == StateType.Care)
        {
            if (careTime > 0)
                return;
            switch (curStateType)
            {
                case StateType.Yell:
                case StateType.Escape:
                case StateType.Attack:
                    return;
                default:
                    break;
            }
        }
        if (stateType == StateType.Yell)
        {
            if (yellCDTime > 0)
                return;
            switch (curStateType)
            {
                case StateType.Hurt:
                case StateType.Escape:
                case StateType.Attack:
                    return;
                default:
                    break;
            }
        }
        if (stateType == StateType.Escape)
        {
            isEscape = true;
        }
        if (stateType == StateType.Chase)
        {
            isChase = true;
        }

        fsm.changeState(stateType);
    }
    /// <summary>
    /// Skips the request if already in that state, so sensing on every tick does not restart the
    /// current state.
    /// </summary>
    public void ChangeDiffState(StateType stateType)
    {
        if (stateType == curStateType)
            return;
        ChangeState(stateType);
    }
    #endregion
    #region 索敌
    /// <summary>
    /// Runs every 0.5 s. Smell is checked first, then vision, then hearing; a sense that finds the
    /// player in range stops the rest. Vision counts as in range even outside its view angle, so
    /// hearing is then skipped. The sound-trace hint is checked on every tick regardless, with 0.5
    /// s as its elapsed time.
    /// </summary>
    private void DetectEnemy(float dt)
    {
        if (isDead)
        {
            return;
        }
        detectCountTime += dt;
        if (detectCountTime < 0.5f)
            return;
        detectCountTime = 0;
        float playerSqrDis = (playerTrans.position - mTransform.position).sqrMagnitude;
        if (!CheckSmellDistance(playerSqrDis))
        {

            if (!CheckVisionDistance(playerSqrDis))
            {
                bool isHear = CheckHearDistance(playerSqrDis);
            }
        }
        CheckKnowPlayer(0.5f, playerSqrDis);

    }
    #endregion

    /// <summary>
    /// True for a corpse that has not yet started sinking.
    /// </summary>
    public bool CanCheckDeadInfo()
    {
        if (isDead && !isWaitForReborn)
            return true;
        return false;
    }

    public void WaitForRebornUpdateFrame(float dt)
    {
        rebornCount += dt;
        if (rebornCount >= animalData.rebornTime)
        {
            Reborn();
        }
    }

    /// <summary>
    /// Starts the sink: disables the collider and shadow, cancels any running tweens on the
    /// transform, then moves it 2 units down over 8 s, relative to where it is, and then hides it
    /// through WaitForRebornImmediate. Repeated calls are ignored.
    /// </summary>
    public void WaitForReborn()
    {
        if (isWaitForReborn)
        {
            return;
        }
       
        ControlShadow(false);
        animalCollider.enabled = false;
        isWaitForReborn = true;
        mTransform.DOKill();
        mTransform.DOMoveY(-2, 8).SetRelative().OnComplete(WaitForRebornImmediate);
        GamePSPool.Instance.Recycle(deadPs);
    }

    /// <summary>
    /// Hides the animal, resets the respawn counter and hands it to AnimalMgr to wait, recycling
    /// its map icons.
    /// </summary>
    public virtual void WaitForRebornImmediate()
    {
        isWaitForReborn = true;
        isActive = false;
        mTransform.gameObject.SetActive(false);
        rebornCount = 0;
        AnimalMgr.Instance.WaitForReborn(this);
        MapManager.Instance.RecyleMapIcon(mapIcon);

        if(!DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId))
        {
            MapManager.Instance.RecyleMapIcon(deadMapIcon);
        }

    }

    /// <summary>
    /// SetData must run before the position reset and ChangeState, because it clears isDead and the
    /// flags. isActive is set before ChangeState(Idle), which would otherwise be ignored. The
    /// position comes from animalData.pos, which AfterEscape may have moved.
    /// </summary>
    public override void Reborn()
    {
        base.Reborn();
      
        AnimalMgr.Instance.Reborn(this);
        ControlShadow(true);
        animalCollider.enabled = true;
        SetData();
        rebornCount = 0;
        Upgrade();

        if (animalData != null)
        {
            transform.position = animalData.pos;
            transform.eulerAngles = animalData.rotate;
        }

        isActive = true;
        mTransform.gameObject.SetActive(true);
        ChangeState(StateType.Idle);
    }
    #region 状态切换控制
    /// <summary>
    /// Stores where the escape ended as the new home point; CheckChaseDistance and Reborn both use
    /// it.
    /// </summary>
    public void AfterEscape()
    {
        animalData.pos = mTransform.position;
        ChangeState(StateType.Idle);
    }

    /// <summary>
    /// Picks Idle or Patrol with equal odds.
    /// </summary>
    public void AfterMotion()
    {
        if (UnityEngine.Random.value > 0.5f)
        {
            ChangeState(StateType.Idle);
        }
        else
        {
            ChangeState(StateType.Patrol);
        }
    }
    public void AfterYell()
    {
        // Starts the yell cooldown, then Aggressive and Vigilant animals chase and the others
        // escape.
        yellCDTime = GameScriptableObj.Instance.yellCD;
        if (enemyAnimalType == EnemyAnimalType.Aggressive || enemyAnimalType == EnemyAnimalType.Vigilant)
        {
            ChangeState(StateType.Chase);
        }
        else
        {
            ChangeState(StateType.Escape);
        }
    }

    public void AfterHurt()
    {
        // isHurtEnd must be set before ChangeState, or the Hurt guard in ChangeState would drop
        // the request.
        isHurtEnd = true;
        ResetFreeze();
        if (enemyAnimalType == EnemyAnimalType.Aggressive || enemyAnimalType == EnemyAnimalType.Vigilant)
        {
            ChangeState(StateType.Chase);
        }
        else
        {
            ChangeState(StateType.Escape);
        }
    }

    public void AfterCare()
    {
        // Starts the care cooldown. Careful and Vigilant animals then escape, Gentle ones go Idle,
        // and any other type makes no state request here.
        careTime = GameScriptableObj.Instance.careCD;
        if (enemyAnimalType == EnemyAnimalType.Careful || enemyAnimalType == EnemyAnimalType.Vigilant)
        {
            ChangeState(StateType.Escape);
        }
        else if (enemyAnimalType == EnemyAnimalType.Gentle)
        {
            ChangeState(StateType.Idle);
        }
    }
    #endregion
    #region 行为模式，对应感知
    /// <summary>
    /// 检测听觉，攻击性和温驯类动物不做反应，谨慎类和警觉类进入逃亡
    /// </summary>
    /// <param name="playerSqrDis"></param>
    public bool CheckHearDistance(float playerSqrDis)
    {
        // Careful and Vigilant animals escape; Gentle and Aggressive ones only report the player
        // as heard. An animal that has chased or escaped before goes back to that state first.
        if (playerSqrDis <= hearRange * hearRange)
        {
            if (CheckIsKnow())
                return true;
            if (enemyAnimalType == EnemyAnimalType.Gentle || enemyAnimalType == EnemyAnimalType.Aggressive)
            {
                return true;
            }
            if (enemyAnimalType == EnemyAnimalType.Careful || enemyAnimalType == EnemyAnimalType.Vigilant)
            {
                ChangeDiffState(StateType.Escape);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测视觉，正常攻击性动物直接进入森吼状态，其余类型进入看护状态
    /// </summary>
    /// <param name="playerSqrDis"></param>
    public bool CheckVisionDistance(float playerSqrDis)
    {
        // The view angle is compared on the horizontal plane only. The method returns true
        // whenever the player is within visionRange, even if outside the view angle.
        if (playerSqrDis <= visionRange * visionRange)
        {
            Vector3 self = mTransform.forward;
            Vector3 dir = playerTrans.position - mTransform.position;
            self.y = 0;
            dir.y = 0;
            float angle = Vector3.Angle(dir, self);
            if (angle < GameScriptableObj.Instance.visionAngle)
            {
                if (CheckIsKnow())
                    return true;
                if (enemyAnimalType == EnemyAnimalType.Gentle || enemyAnimalType == EnemyAnimalType.Vigilant || enemyAnimalType == EnemyAnimalType.Careful)
                {
                    ChangeDiffState(StateType.Care);
                }
                else if (enemyAnimalType == EnemyAnimalType.Aggressive)
                {
                    ChangeDiffState(StateType.Yell);
                }
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// 检测嗅觉，正常攻击性动物直接进入森吼状态，其余类型进入看护状态
    /// </summary>
    /// <param name="playerSqrDis"></param>
    public bool CheckSmellDistance(float playerSqrDis)
    {
        // Smell ignores direction: any player within smellRange counts.
        if (playerSqrDis <= smellRange * smellRange)
        {
            if (CheckIsKnow())
                return true;
            if (enemyAnimalType == EnemyAnimalType.Gentle || enemyAnimalType == EnemyAnimalType.Vigilant || enemyAnimalType == EnemyAnimalType.Careful)
            {
                ChangeDiffState(StateType.Care);
            }
            else if (enemyAnimalType == EnemyAnimalType.Aggressive)
            {
                ChangeDiffState(StateType.Yell);
            }
            return true;
        }
        return false;
    }
    /// <summary>
    /// Shows the sound-trace hint at most once per knowPlayerTime while the player is within
    /// knowPlayerRange; with 20 s, a player standing in range gets one hint every 20 s.
    /// </summary>
    private void CheckKnowPlayer(float dt, float playerSqrDis)
    {
        if (knowPlayerCountTime > 0)
        {
            knowPlayerCountTime -= dt;
        }
        if (knowPlayerCountTime > 0)
        {
            return;
        }
        if (playerSqrDis <= knowPlayerRange * knowPlayerRange)
        {
            knowPlayerCountTime = knowPlayerTime;
            GameUIPanel.Instance.ShowAnimalSoundTrace(this, playerTrans);

            //引导
            GuideEvent.Instance.FirstTraceGuideCheck();


        }

    }
    //检测是否已经索敌
    private bool CheckIsKnow()
    {
        // Besides answering, this switches state: Chase takes precedence over Escape when both
        // flags are set.
        if (isChase)
        {
            ChangeState(StateType.Chase);
            return true;
        }
        if (isEscape)
        {
            ChangeState(StateType.Escape);
            return true;
        }
        return false;
    }
    //受击
    private void BeAttackResponse()
    {
        // A hit on an animal that has not yet chased or escaped makes it yell, which AfterYell
        // then turns into a chase or an escape.
        if (CheckIsKnow())
        {
            return;
        }
        ChangeDiffState(StateType.Yell);
    }
    #endregion
    /// <summary>
    /// 开枪事件
    /// </summary>
    public void GunShoot()
    {
        // Within gunShootNearDis the shot acts like a hit. Between the near and far distances only
        // Careful and Vigilant animals react, by escaping.
        if (IsPlayerInDis(GameScriptableObj.Instance.gunShootNearDis))
        {
            if (CheckIsKnow())
            {
                return;
            }
            ChangeDiffState(StateType.Yell);
        }
        else if (IsPlayerInDis(GameScriptableObj.Instance.gunShootFarDis))
        {
            if (CheckIsKnow())
            {
                return;
            }
            switch (enemyAnimalType)
            {
                case EnemyAnimalType.Careful:
                case EnemyAnimalType.Vigilant:
                    ChangeState(StateType.Escape);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Compares squared distances; the boundary counts as inside.
    /// </summary>
    private bool IsPlayerInDis(float dis)
    {
        float disSqr = dis * dis;
        float sqrDistance = (playerTrans.position - mTransform.position).sqrMagnitude;
        if (sqrDistance <= disSqr)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks are only left while patrolling or escaping. Footprints wait for their own interval,
    /// scaled by the skill percent; blood appears only once HP is below max. Both also need
    /// traceTime to have run out.
    /// </summary>
    private void CheckFootprintAndBlood(float dt)
    {
        if (curStateType != StateType.Patrol && curStateType != StateType.Escape)
        {
            return;
        }
        traceTime -= dt;
        footprintTime -= dt;
        if (footprintTime <= 0 && traceTime <= 0)
        {
            traceTime = 3.0f;
            footprintTime = GameScriptableObj.Instance.footprintShowTime * reduceFootprintTimePercent;
            FootprintMgr.Instance.SetFootprint(this);
        }
        if (curHp != maxHp)
        {
            bloodTime -= dt;
            if (bloodTime <= 0 && traceTime <= 0)
            {
                traceTime = 3.0f;
                bloodTime = GameScriptableObj.Instance.bloodShowTime;
                BloodMgr.Instance.SetBlood(this);
            }
        }
    }

    /// <summary>
    /// With index 0 the ray goes straight ahead for 7 units; with any other index it is tilted by
    /// index times the right vector and is 3 units long. The result is true on the first
    /// non-walkable hit among at most three.
    /// </summary>
    public bool CheckObstacle(float index = 0)
    {
        Vector3 origin = mTransform.position;
        Vector3 dir = mTransform.forward + mTransform.right * index;
        float dis = index == 0 ? 7 : 3;
        int hitNumber = Physics.RaycastNonAlloc(origin, dir, rayHitList, dis, obstacleLayer.value);
        DebugDrawTool.DrawLine(mTransform, origin, origin + dir * dis);
        if (hitNumber <= 0)
        {
            return false;
        }
        for (int i = 0; i < hitNumber; i++)
        {
            if (rayHitList[i].transform.CompareTag("Terrain"))
            {
                // Terrain hits whose normal, in the animal's own axes, has z at least -0.3 (a rise
                // ahead of under about 17 degrees) are treated as walkable and ignored. Any other
                // hit counts as an obstacle.
                if (mTransform.InverseTransformDirection(rayHitList[i].normal).z >= -0.3f)
                {
                    continue;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Inactive animals skip the state machine entirely, as do the late and fixed updates below.
    /// </summary>
    public override void OnUpdate(float deltaTime)
    {
        if (!isActive)
        {
            return;
        }
        if (fsm != null)
            fsm.Update(deltaTime);
    }
    public override void OnLateUpdate(float deltaTime)
    {
        if (!isActive)
        {
            return;
        }
        if (fsm != null)
            fsm.LateUpdate(deltaTime);
        // Cooldowns are counted down after the state machine has run, then sensing, trails,
        // bleeding and quick score are updated in that order.
        if (careTime > 0)
        {
            careTime -= deltaTime;
        }
        if (yellCDTime > 0)
        {
            yellCDTime -= deltaTime;
        }
        DetectEnemy(deltaTime);
        CheckFootprintAndBlood(deltaTime);
        Bleed(deltaTime);
        QuickScoreUpdate(deltaTime);

    }
    public override void OnFixedUpdate(float fixedDeltaTime)
    {
        if (!isActive)
        {
            return;
        }
        if (fsm != null)
            fsm.FixedUpdate(fixedDeltaTime);
    }
    #region 时间控制系统

    public override void GamePause()
    {
        base.GamePause();
        animMgr.GamePause(true);
        // Velocity is zeroed on pause; GameResume does not restore it, so physics motion starts
        // again from rest.
        rigidBody.velocity = Vector3.zero;
    }

    public override void GameResume()
    {
        base.GameResume();
        animMgr.GamePause(false);
    }
    #endregion
}
