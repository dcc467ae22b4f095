/*
 * Moves a pooled bullet and applies its hits. Init resets all per-shot state and sets the
 * rigidbody velocity. With slow motion on, it first runs FirstDetectTarget, a full-range scan for
 * the first animal the shot would kill; a hit there can start an action camera preset and slow the
 * bullet. Each FixedUpdate, RayShoot covers the distance moved since the previous step, applies
 * hits through AS_BulletHiter and lowers penetration. The bullet is recycled when penetration runs
 * out, a destroy-layer object is hit, or bulletTime passes. The casterhits buffer is shared by
 * both casts and keeps at most six hits.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//子弹对象的组件
public class AS_Bullet : MonoBehaviour {
    public Rigidbody rigidBodyComp;             //子弹对象
    public GameObject bulletTail;
    /// <summary>
    /// ~0 sets every bit, so by default the rays test all layers.
    /// </summary>
    public LayerMask detectLayer = (LayerMask)~0;           //子弹发射检测层
    public LayerMask detectHitLayer = (LayerMask)~0;           //子弹发射检测受击层
    /// <summary>
    /// 0 means no layer, so DestroyerCheck stays false until layers are set in the Inspector.
    /// </summary>
    public LayerMask destroyLayer = (LayerMask)0;     //子弹摧毁检测层
    [Space(20)]
    public Transform rotateObj;
    public Vector3 rotateSpeed = Vector3.zero;
    private float curVelocity = 0f;
    public float RunningRaylength = 40f;
    public float FirstRaylength = 20f;
    /// <summary>
    /// Overwritten in Init with the distance the bullet covers in its lifetime, e.g. 500 * 2 s =
    /// 1000.
    /// </summary>
    public float DetectorLength = 2000f;
    //火药推力
    private float MuzzleVelocity = 500f;
    /// <summary>
    /// When a kill target is 10 to 40 units away, speed becomes MuzzleVelocity * distance / div,
    /// e.g. 20 units gives 500 * 20 / 40 = 250.
    /// </summary>
    private float div = 40f;

    [HideInInspector]
    private bool hited = false;
    private bool destroyed = false;

    private AS_ActionPreset actionPreset;
    [HideInInspector]
    public Vector3 pointShoot;

    private Vector3 initialPosition;
    private Vector3 initialVelocity;
    private Vector3 initialDirection;



    /// <summary>
    /// Time in seconds since Init. It is compared with bulletTime to recycle, and multiplied by
    /// curVelocity to estimate distance travelled.
    /// </summary>
    private float recycleCountTime = 0f;
    private GamePSParam psParam;
    public GunDataParam gunData;

    /// <summary>
    /// Colliders already handled during this shot, so a collider found by two overlapping casts is
    /// applied once.
    /// </summary>
    private List<Collider> hittedList = new List<Collider>();


    /// <summary>
    /// Must run each time the pooled bullet is reused, because every flag, list and timer is reset
    /// here.
    /// </summary>
    public void Init(GamePSParam ps, GunDataParam gundata, bool showSlowMotion) {
        this.psParam = ps;
        this.gunData = gundata;
        isFirstHitAnimal = true;
        recycleCountTime = 0;
        hittedList.Clear();

        animal = null;
        curVelocity = MuzzleVelocity;

        firstDetect = false;
        hited = false;
        destroyed = false;
        targetdetected = false;
        hitDetected = false;
        runDetectTime = Time.realtimeSinceStartup;
        DetectorLength = curVelocity * gunData.bulletTime;
        firstDetectDis = DetectorLength;
        if (showSlowMotion) {
            actionPreset = AS_ActionCamera.Instance.GetPresets();
            if (actionPreset != null) {
                actionPreset.Shoot(gameObject);
            }
            FirstDetectTarget();
            // FirstDetectTarget only sets firstDetect at 10 units or more, so this slows the
            // bullet for targets 10 to 40 units away. Example: 20 units gives speed 250, and
            // bulletTime is multiplied by 500 / 250 = 2, so the range covered stays the same.
            if (firstDetect && firstDetectDis < 40) {
                curVelocity = MuzzleVelocity * firstDetectDis / div;
                gunData.bulletTime *= MuzzleVelocity / curVelocity;
            }
        } else {
            actionPreset = null;
        }
        // The velocity is set only after any slowdown, so the rigidbody starts at the final speed.
        initialVelocity = transform.forward * curVelocity;
        initialDirection = transform.forward;
        pointShoot = gameObject.transform.position;
        latestPosition = gameObject.transform.position;
        initialPosition = gameObject.transform.position;
        runningmMagnitude = 0;
        rigidBodyComp.velocity = initialVelocity;
        transform.forward = initialVelocity.normalized;
        // runningmMagnitude is 0 here, so the ray is clamped to 2 units from the spawn point; this
        // catches targets touching the muzzle.
        RayShoot(true);
        // The tail is shown only while an action preset follows a predicted kill.
        if (actionPreset == null || !firstDetect) {
            bulletTail.SetActive(false);
        } else {
            bulletTail.SetActive(true);
        }
    }

    //回收子弹对象
    private void Recycle() {
        if (actionPreset) {
            actionPreset.OnBulletDestroy();
        }
        CameraController.Instance.ReloadFinish();
        GamePSPool.Instance.Recycle(psParam);
    }

    //类型检测
    private bool DestroyerCheck(int layer) {
        // Tests the layer's bit in the mask, e.g. layer 8 checks bit 1 << 8 = 256.
        int layerBit = (int)destroyLayer & (1 << layer);
        return layerBit == 0 ? false : true;
    }

    private float runningmMagnitude = 0f;
    /// <summary>
    /// Casts back along the velocity from the current position over the distance moved since the
    /// last step, so the segment between two physics steps is tested and a fast bullet cannot pass
    /// through thin colliders. The length is at least 2.
    /// </summary>
    public bool RayShoot(bool isfirst = false) {
        bool result = false;
        float mag = runningmMagnitude;
        Vector3 dir = rigidBodyComp.velocity.normalized;
        if (mag <= 2) {
            mag = 2;
        }
        Vector3 pos = transform.position - dir * mag;
        if (isfirst) {
            pos = initialPosition;
        }
        var size = Physics.RaycastNonAlloc(pos, dir, casterhits, mag, detectLayer.value);
        // Raycast results are not in distance order; sorted so the nearer hit is handled first.
        Array.Sort(casterhits, 0, size, Comparer<RaycastHit>.Create(byDistance));
        for (int i = 0; i < size; i++) {
            if (hitedCheck(casterhits[i].collider)) {
                AS_BulletHiter bulletHiter = casterhits[i].collider.GetComponent<AS_BulletHiter>();
                if (bulletHiter != null && !bulletHiter.m_Animal.isDead) {
                    //击中动物
                    result = true;
                    hited = true;

                    // isFirstHitAnimal becomes false when another collider of the same animal is
                    // hit in this shot, so the wound effect and the first-hit record are not
                    // repeated.
                    if (animal != null && animal == bulletHiter.m_Animal) {
                        isFirstHitAnimal = false;
                    } else {
                        isFirstHitAnimal = true;
                    }
                    animal = bulletHiter.m_Animal;
                    
                    var sinceDetected = Time.realtimeSinceStartup - runDetectTime;
                    // The camera reaction fires once per shot. A hit within 0.2 s of
                    // RunningDetectTarget's detection uses the quick variant.
                    if (actionPreset && !hitDetected && firstDetect) {
                        hitDetected = true;
                        Debug.Log(sinceDetected);
                        if (sinceDetected < 0.2) {
                            actionPreset.TargetQuickHited(this, bulletHiter, casterhits[i].point);
                        } else {
                            actionPreset.TargetHited(this, bulletHiter, casterhits[i].point);
                        }
                    }
                    // Each hit costs 1 - min(hitPercent, 1) + 0.1 penetration, e.g. 0.3 costs 0.8
                    // and 1.5 costs 0.1, so high-percent parts barely slow the bullet.
                    var cappedPercent = bulletHiter.hitPercent > 1 ? 1 : bulletHiter.hitPercent;
                    gunData.bulletPenetrate -= (1 - cappedPercent + 0.1f);

                    bulletHiter.OnHit(casterhits[i], this);

                    if (isFirstHitAnimal) {
                        //伤口特效
                        string id = "TX_max_injury";
                        // hitPercent up to 0.2 gives the minor wound effect, up to 0.8 moderate,
                        // and above that the maximum one.
                        if (bulletHiter.hitPercent <= 0.2f) {
                            id = "TX_min_injury";
                        } else if (bulletHiter.hitPercent <= 0.8f) {
                            id = "TX_moderate_injury";
                        }
                        GamePSParam psparam = new GamePSParam(id, 0.5f, casterhits[i].point);
                        GamePSPool.Instance.PlayPS(ref psparam);
                    }

                    // Once penetration is used up, the remaining farther hits are skipped.
                    if (gunData.bulletPenetrate <= 0) {
                        destroyed = true;
                        break;
                    }
                }
            }
            // Runs for every hit, already handled or not. The bullet is marked for recycling, but
            // the loop still goes on.
            if (DestroyerCheck(casterhits[i].transform.gameObject.layer)) {
                //子弹孔特效
                GamePSParam psparam = new GamePSParam("TX_BulletHole_01", 3f, null, 0f, casterhits[i].point, Vector3.one, casterhits[i].transform.eulerAngles);
                GamePSPool.Instance.PlayPS(ref psparam);

                destroyed = true;
            }
        }
        // Clears the action preset once the estimated distance travelled passes the detected
        // target by more than 10 units.
        if (recycleCountTime * curVelocity > firstDetectDis + 10 && actionPreset) {
            actionPreset.Clear();
        }
        if (destroyed) {
            //回收子弹
            Recycle();
        }

        return result;
    }

    private RaycastHit[] casterhits = new RaycastHit[6];

    private Vector3 latestPosition;
    private bool targetdetected = false;

    [HideInInspector]
    public bool isFirstHitAnimal = true;

    /// <summary>
    /// If Update has not run since the last physics step, it is called here so runningmMagnitude is
    /// current before RayShoot.
    /// </summary>
    void FixedUpdate() {
        if (!isupdate) {
            Update();
        }
        isupdate = false;
        rotateObj.Rotate(rotateSpeed);
        if (rigidBodyComp) {
            transform.forward = rigidBodyComp.velocity.normalized;
        }
        if (!destroyed) {
            RayShoot(false);
            // Looks ahead only until the first animal hit.
            if (!hited) RunningDetectTarget();
        }
        // Stored after the cast, so the next Update measures only the movement since this step.
        latestPosition = transform.position;
        recycleCountTime += Time.deltaTime;
        if (recycleCountTime >= gunData.bulletTime) {
            Recycle();
        }
    }

    bool isupdate = true;

    void Update() {
        isupdate = true;
        // Distance moved since the last FixedUpdate. RayShoot uses it as its ray length.
        runningmMagnitude = (transform.position - latestPosition).magnitude;
    }

    private float runDetectTime = 0f;
    private float firstDetectDis = 0f;
    private EnemyAnimal animal;
    private bool hitDetected = false;
    private bool firstDetect = false;

    /// <summary>
    /// Fires at most once per shot, and only when the first scan predicted a kill. It reports the
    /// nearest living animal within RunningRaylength ahead and records the time for the quick-hit
    /// check.
    /// </summary>
    void RunningDetectTarget() {
        if (targetdetected) return;
        if (actionPreset == null || !firstDetect) return;
        var hits = Physics.RaycastAll(transform.position, transform.forward, RunningRaylength, detectHitLayer.value);
        Array.Sort(hits, byDistance);
        for (int i = 0; i < hits.Length; i++) {
            AS_BulletHiter bulletHiter = hits[i].collider.GetComponent<AS_BulletHiter>();
            if (bulletHiter != null && !bulletHiter.m_Animal.isDead) {
                runDetectTime = Time.realtimeSinceStartup;
                actionPreset.TargetDetected(this, bulletHiter, hits[i].point);
                targetdetected = true;
                break;
            }
        }
    }

    /// <summary>
    /// Simulates the whole shot in distance order. Damage hitPercent * damage is summed across all
    /// living parts, even across animals, e.g. damage 100 with parts 0.5 then 0.8 gives 50 then
    /// 130. Penetration is spent as in RayShoot. The first animal whose curHp is at most the sum is
    /// reported, unless it is closer than 10 units. The scan stops when penetration is gone.
    /// </summary>
    void FirstDetectTarget() {
        if (firstDetect) {
            return;
        }
        if (actionPreset == null)
            return;
        float penetrate = gunData.bulletPenetrate;
        var dam = 0f;
        var size = Physics.RaycastNonAlloc(transform.position, transform.forward, casterhits, DetectorLength, detectHitLayer.value);
        List<RaycastHit> hits = new List<RaycastHit>();
        for (int i = 0; i < size; i++) {
            hits.Add(casterhits[i]);
        }
        hits.Sort((x, y) => {
            return x.distance.CompareTo(y.distance);
        });
        for (int i = 0; i < hits.Count; i++) {
            AS_BulletHiter bulletHiter = hits[i].collider.GetComponent<AS_BulletHiter>();
            if (bulletHiter != null && !bulletHiter.m_Animal.isDead) {
                if (penetrate <= 0) return;
                var percent = bulletHiter.hitPercent;
                var curdam = percent * gunData.damage;
                dam += curdam;
                var cappedPercent = bulletHiter.hitPercent > 1 ? 1 : bulletHiter.hitPercent;
                penetrate -= (1 - cappedPercent + 0.1f);
                if (bulletHiter.m_Animal.curHp <= dam) {
                    if (hits[i].distance < 10) {
                        return;
                    }
                    firstDetect = true;
                    actionPreset.FirstDetected(this, bulletHiter, hits[i].point);
                    firstDetectDis = hits[i].distance;
                    break;
                } else {
                    continue;
                }
            }
        }
    }

    static Comparison<RaycastHit> byDistance = (x, y) => {
        return x.distance.CompareTo(y.distance);
    };

    /// <summary>
    /// Returns true only the first time a collider is seen during a shot, and records it.
    /// </summary>
    bool hitedCheck(Collider ob) {
        foreach (var item in hittedList) {
            if (ob == item) {
                return false;
            }
        }
        hittedList.Add(ob);
        return true;
    }
}
