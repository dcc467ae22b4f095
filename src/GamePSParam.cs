/*
 * Describes one effect request for GamePSPool and carries its runtime state. That state includes
 * the spawned transform, particle system and animator, the delay and lifetime counters, and, for
 * follow effects, the followed and player transforms, the direction children and the distance
 * label. Every shorter constructor passes defaults to the nine-argument one: zero delay, zero
 * offset and rotation, unit scale, animation speed 1 and no follow target.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/// <summary>
/// Settings for one pooled effect plus its runtime state. A negative delayTime means the pool never
/// places, plays or clears it (the caller does, as for a bullet); a negative recycleTime means it
/// lives until it is recycled by hand.
/// </summary>
public class GamePSParam
{
    public GamePSParam(string name, float recycletime, Transform psParent, float delaytime, Vector3 pos, Vector3 scale, Vector3 rotate, float animspeed, Transform followTrans)
    {
        this.psName = name;
        this.recycleTime = recycletime;
        this.delayTime = delaytime;
        this.psParent = psParent;
        this.m_pos = pos;
        this.m_scale = scale;
        this.m_rotate = rotate;
        this.animSpeed = animspeed;
        this.followTrans = followTrans;
    }

    public GamePSParam(string name, float recycletime, Transform psParent, float delaytime, Vector3 pos, Vector3 scale, Vector3 rotate)
        : this(name, recycletime, psParent, delaytime, pos, scale, rotate, 1, null) { }

    public GamePSParam(string name, float recycletime, Transform psParent)
        : this(name, recycletime, psParent, 0, Vector3.zero, Vector3.one, Vector3.zero, 1, null) { }

    public GamePSParam(string name, float recycletime, Vector3 pos)
        : this(name, recycletime, null, 0, pos, Vector3.one, Vector3.zero, 1, null) { }

    public GamePSParam(string name, float recycletime, Transform psParent, float animspeed)
        : this(name, recycletime, psParent, 0, Vector3.zero, Vector3.one, Vector3.zero, animspeed, null) { }

    /// <summary>
    /// For follow effects the second argument is the remaining lifetime. The pool counts it down
    /// inside recycleTime itself, and uses the player transform for direction and distance.
    /// </summary>
    public GamePSParam(string name, float followTime, Transform psParent, Transform followTrans, Transform playerTrans)
        : this(name, followTime, psParent, 0, Vector3.zero, Vector3.one, Vector3.zero, 1, followTrans)
    { 
        isFollow = true;
        this.playerTrans = playerTrans;
    }

    public string psName;

    public Transform psParent;

    public float delayTime = 0;

    public Transform psTrans;

    public ParticleSystem ps;

    public Animator anim;

    public float recycleTime = -1;

    public float animSpeed = 1;

    public Vector3 m_pos = Vector3.zero;
    /// <summary>
    /// This zero default never survives, because every constructor assigns a scale, unit scale
    /// unless one is given.
    /// </summary>
    public Vector3 m_scale = Vector3.zero;
    public Vector3 m_rotate = Vector3.zero;
    /// <summary>
    /// PlayPS sets this to 0; it then counts up only for effects with a limited lifetime.
    /// </summary>
    public float recycleCountTime = -1;
    public float delayCountTime = 0;

    public bool needClearTrail = false;//用于表现上需要清除拖尾的时候使用

    public Transform followTrans;//跟随谁的Transform
    public bool isFollow = false;//是否随动动物
    public Dictionary<string, ParticleSystem> childPSDict;//几个子特效
    public string curKey;//当前使用的特效
    public bool isFirstFollow = true;//第一次随动动物

    public Transform playerTrans;//FPSController的引用
    public TextMeshProUGUI distanceText;
    public bool isUnlockSkillPoint;
}
