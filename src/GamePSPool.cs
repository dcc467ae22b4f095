/*
 * Spawns named effects from the "GamePSPool" spawn pool, keeps each request's parameter object in
 * a list and advances them in LateUpdateFrame. Plain effects wait out their delay, are placed and
 * played, and are recycled when their lifetime ends. Follow effects are pinned on the UI over a
 * followed transform and show a directional child chosen by the angle from the player's facing.
 * Init must run before PlayPS or LateUpdateFrame, since it fetches the pool, both cameras and the
 * screen size.
 */
using UnityEngine;
using PathologicalGames;
using System.Collections.Generic;
using TMPro;

public class GamePSPool : MonoBehaviour
{
    private SpawnPool gamePSPool;

    private List<GamePSParam> PSList;

    public static GamePSPool Instance;

    private Camera mainCamera;

    private Camera uiCamera;
    private Vector2 screenSize;
    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        gamePSPool = PoolManager.Pools["GamePSPool"];
        PSList = new List<GamePSParam>();
        mainCamera = Camera.main;
        uiCamera = GameObject.Find("Camera/UICamera").GetComponent<Camera>();

        // The screen size is read once here; LateUpdateFrame uses half its width to place side
        // indicators.
        screenSize = new Vector2(Screen.width, Screen.height);
    }
    
    public void PlayPS(ref GamePSParam psParam)
    {
        Transform spawned = null;

        spawned = gamePSPool.Spawn(psParam.psName);

        // For an unknown effect name nothing is added to the list and the parameter gets no
        // transform.
        if (spawned == null)
        {
            Debug.LogError("No this PS : " + psParam.psName);
            return;
        }
        psParam.psTrans = spawned;
        psParam.ps = spawned.GetComponent<ParticleSystem>();
        psParam.anim = spawned.GetComponent<Animator>();
        if (psParam.anim != null)
        {
            psParam.anim.speed = psParam.animSpeed;
        }
        psParam.recycleCountTime = 0;
        psParam.delayCountTime = 0;
        // Follow effects need six named child effects and a DistanceText label under the prefab;
        // the dictionary keys are the names LateUpdateFrame uses to select a child.
        if (psParam.isFollow)
        {
            psParam.childPSDict = new Dictionary<string, ParticleSystem>();
            psParam.childPSDict.Add("Front_Near", psParam.psTrans.Find("TX_UI_voice_front").GetComponent<ParticleSystem>());
            psParam.childPSDict.Add("Front_Far", psParam.psTrans.Find("TX_UI_voice_front02").GetComponent<ParticleSystem>());
            psParam.childPSDict.Add("Left_Near", psParam.psTrans.Find("TX_UI_voice_left").GetComponent<ParticleSystem>());
            psParam.childPSDict.Add("Left_Right", psParam.psTrans.Find("TX_UI_voice_left02").GetComponent<ParticleSystem>());
            psParam.childPSDict.Add("Right_Near", psParam.psTrans.Find("TX_UI_voice_right").GetComponent<ParticleSystem>());
            psParam.childPSDict.Add("Right_Far", psParam.psTrans.Find("TX_UI_voice_right02").GetComponent<ParticleSystem>());

            psParam.distanceText = psParam.psTrans.Find("DistanceText").GetComponent<TextMeshProUGUI>();
            // The distance label is driven only if the player has at least one point in the
            // hearing-distance skill, read once at spawn.
            psParam.isUnlockSkillPoint = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_HearingDistanceEnable) > 0;
        }
        // Being in this list is what makes LateUpdateFrame place, play, time and recycle the
        // effect.
        PSList.Add(psParam);
    }

    public void Recycle(GamePSParam psParam)
    {
        // A parameter that was never spawned or has already been recycled has no psTrans, so
        // recycling it again does nothing.
        if(psParam == null || psParam.psTrans == null)
        {
            return;
        }
        gamePSPool.Despawn(psParam.psTrans, this.transform);
        PSList.Remove(psParam);
        // GamePSParam is a class, so any caller still holding this object sees these reset values.
        psParam.delayTime = -1;
        psParam.ps = null;
        psParam.psParent = null;
        psParam.psTrans = null;
        psParam.followTrans = null;
        psParam.isFollow = false;
        psParam.isFirstFollow = true;
        psParam.childPSDict = null;
        psParam = null;//协程的代码 psParam会出问题
    }

    /// <summary>
    /// Recycles only the first listed effect whose name compares equal and reports whether one was
    /// found.
    /// </summary>
    public bool TryRecycle(string psName)
    {
        bool hasPS = false;
        for (int i = 0; i < PSList.Count; i++)
        {
            if(PSList[i].psName.CompareTo(psName) == 0)
            {
                Recycle(PSList[i]);
                hasPS = true;
                break;
            }
        }
        return hasPS;
    }

    /// <summary>
    /// Pausing freezes particle systems and sets animator speed to 0; resuming plays them again and
    /// restores each saved animSpeed.
    /// </summary>
    public void GamePause(bool isPause)
    {
        if(isPause)
        {
            for (int i = PSList.Count - 1; i >= 0; i--)
            {
                if (PSList[i].ps != null)
                {
                    PSList[i].ps.Pause();
                }
                if (PSList[i].anim != null)
                {
                    PSList[i].anim.speed = 0;
                }
            }
        }
        else
        {
            for (int i = PSList.Count - 1; i >= 0; i--)
            {
                if (PSList[i].ps != null)
                {
                    PSList[i].ps.Play();
                }
                if (PSList[i].anim != null)
                {
                    PSList[i].anim.speed = PSList[i].animSpeed;
                }
            }
        }
    }

    public void LateUpdateFrame(float dt)
    {
        // Iterating from the end lets Recycle remove the current entry without skipping the next
        // one.
        for (int i = PSList.Count - 1; i >= 0; i--)
        {
            if (!PSList[i].isFollow)
            {//一般特效的逻辑
                // A delayTime of 0 places the effect on its first update. With delayTime 0.1 and
                // dt 0.033 the count reaches 0.132 after four updates, and the effect appears on
                // the fifth.
                if(PSList[i].delayTime >= 0)//延迟生效的特效
                {
                    if(PSList[i].delayTime > PSList[i].delayCountTime)
                    {
                        PSList[i].delayCountTime += dt;
                    }
                    else
                    {
                        if (PSList[i].psParent != null)
                        {
                            // Parenting is done here rather than at spawn, and the stored
                            // position, scale and rotation are applied as local values after it.
                            PSList[i].psTrans.SetParent(PSList[i].psParent);
                        }
                        PSList[i].psTrans.localPosition = PSList[i].m_pos;
                        PSList[i].psTrans.localScale = PSList[i].m_scale;
                        PSList[i].psTrans.localEulerAngles = PSList[i].m_rotate;
                        PSList[i].psTrans.gameObject.SetActive(true);
                        if (PSList[i].ps != null)
                        {
                            PSList[i].ps.Play();
                        }
                        if (PSList[i].needClearTrail)
                        {
                            // Clears the TrailRenderer of each object Util.DoForAllChild visits.
                            Util.DoForAllChild(PSList[i].psTrans, (Transform obj) => 
                            {
                                TrailRenderer tr;
                                if((tr = obj.GetComponent<TrailRenderer>()) != null)
                                {
                                    tr.Clear();
                                }
                            });
                        }
                        // Setting delayTime to -1 ends the delay phase, so the lifetime branch
                        // runs from the next update on.
                        PSList[i].delayTime = -1;
                    }
                }
                else if(PSList[i].recycleTime >= 0)//寿命有限的特效
                {
                    // Lifetime counting starts only after placement, because the else-if skips
                    // this branch while the delay is pending.
                    PSList[i].recycleCountTime += dt;
                    if (PSList[i].recycleTime <= PSList[i].recycleCountTime)
                    {
                        Recycle(PSList[i]);
                    }
                }
            }
            else
            {//随动动物的特效
                // On its first frame, a follow effect is placed over the followed transform, all
                // direction children are hidden, and only the child for the current angle is
                // shown.
                if (PSList[i].isFirstFollow)
                {
                    if (PSList[i].psParent != null)
                    {
                        PSList[i].psTrans.SetParent(PSList[i].psParent);
                    }

                    // The world point goes to screen space through the main camera, back to world
                    // space through the UI camera, then into the UI panel's local space; z is set
                    // to 0 so it lies on the panel plane.
                    Vector3 uiScreenPos = mainCamera.WorldToScreenPoint(PSList[i].followTrans.position);
                    Vector3 uiWorldPos = uiCamera.ScreenToWorldPoint(uiScreenPos);
                    Vector3 uiWantPos = GameUIPanel.Instance.transform.InverseTransformPoint(uiWorldPos);
                    uiWantPos.z = 0;
                    PSList[i].psTrans.localPosition = uiWantPos;
                    PSList[i].psTrans.localScale = PSList[i].m_scale;
                    PSList[i].psTrans.localEulerAngles = PSList[i].m_rotate;
                    PSList[i].psTrans.gameObject.SetActive(true);
                    if (PSList[i].ps != null)
                    {
                        PSList[i].ps.Play();
                    }
                    foreach (var item in PSList[i].childPSDict.Values)
                    {
                        item.gameObject.SetActive(false);
                    }
                    float angle = GetSoundTraceAngle(PSList[i].playerTrans, PSList[i].followTrans);
                    string newKey = GetSoundTraceAudioKey(angle);
                    PSList[i].curKey = newKey;
                    PSList[i].childPSDict[newKey].gameObject.SetActive(true);
                    PSList[i].childPSDict[newKey].Play();

                    PSList[i].isFirstFollow = false;
                }
                else
                {
                    // For follow effects recycleTime is the remaining life and is decremented
                    // directly; once it is 0 or less, the object is hidden and recycled.
                    PSList[i].recycleTime -= dt;
                    if (PSList[i].recycleTime > 0)
                    {
                        Vector3 uiScreenPos = mainCamera.WorldToScreenPoint(PSList[i].followTrans.position);
                        Vector3 uiWorldPos = uiCamera.ScreenToWorldPoint(uiScreenPos);
                        Vector3 uiWantPos = GameUIPanel.Instance.transform.InverseTransformPoint(uiWorldPos);
                        uiWantPos.z = 0;
                        float angle = GetSoundTraceAngle(PSList[i].playerTrans, PSList[i].followTrans);
                        string newKey = GetSoundTraceAudioKey(angle);
                        // The shown child changes only when the direction key differs from the
                        // current one.
                        if(PSList[i].curKey != newKey && !string.IsNullOrEmpty(PSList[i].curKey))
                        {
                            PSList[i].childPSDict[PSList[i].curKey].gameObject.SetActive(false);
                            PSList[i].curKey = newKey;
                            PSList[i].childPSDict[newKey].gameObject.SetActive(true);
                            PSList[i].childPSDict[newKey].Play();
                        }

                        // Left and right indicators sit at minus or plus half the stored screen
                        // width in panel space and hide the distance label. Front indicators track
                        // the animal and show its distance.
                        if (PSList[i].curKey == "Left_Near" || PSList[i].curKey == "Right_Near")
                        {
                            Vector3 uiLeftRightPos = PSList[i].curKey == "Left_Near" ?new Vector3(-screenSize.x / 2f, 0, 0) : new Vector3(screenSize.x / 2f, 0, 0);
                            PSList[i].psTrans.localPosition = uiLeftRightPos;
                            if (PSList[i].isUnlockSkillPoint)
                            {
                                PSList[i].distanceText.gameObject.SetActive(false);
                            }
                        }
                        else
                        {
                            PSList[i].psTrans.localPosition = uiWantPos;
                            if (PSList[i].isUnlockSkillPoint)
                            {
                                PSList[i].distanceText.gameObject.SetActive(true);
                                float dis = (PSList[i].playerTrans.position - PSList[i].followTrans.position).sqrMagnitude;
                                // The distance is floored to whole units; for example, a squared
                                // distance of 150 gives about 12.25, shown as 12.
                                float metres = Mathf.FloorToInt(Mathf.Sqrt(dis));
                                PSList[i].distanceText.text = StringUtils.Format("{0}{1}", metres, LocalizationManager.Instance.GetText("米"));
                            }
                        }
                    }
                    else
                    {
                        PSList[i].psTrans.gameObject.SetActive(false);
                        Recycle(PSList[i]);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Takes the unsigned angle between the flattened forward and the direction to the animal, and
    /// negates it when the cross product's y is positive. For a player facing +z, an animal at +x
    /// gives y = -1 and stays +90; an animal at -x gives y = 1 and becomes -90.
    /// </summary>
    private float GetSoundTraceAngle(Transform player,Transform animal)
    {
        Vector3 forward = player.transform.forward;
        Vector3 toAnimal = animal.position - player.position;
        forward.y = 0;
        toAnimal.y = 0;
        float angle = Vector3.Angle(toAnimal, forward);
        angle = Vector3.Cross(toAnimal, forward).y > 0 ? -angle : angle;
        return angle;
    }

    /// <summary>
    /// Angles from -45 to 45 degrees map to front, below -45 to left and above 45 to right.
    /// </summary>
    private string GetSoundTraceAudioKey(float angle)
    {
        if(angle >= -45 && angle <= 45)
        {
            return "Front_Near";
        }
        else if(angle < -45)
        {
            return "Left_Near";
        }
        else if(angle > 45)
        {
            return "Right_Near";
        }
        return string.Empty;
    }
}
