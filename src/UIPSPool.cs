/*
 * Plays UI particle effects from the "UIPSPool" pool and times them in LateUpdate. PlayPS spawns
 * an effect and records it in PSList. Each entry first waits out its delay, then is placed under
 * its parent with the stored local pose, activated and played. After that it counts toward its
 * recycle time, at which point Recycle despawns it and clears its UIPSParam.
 */
using PathologicalGames;
using System.Collections.Generic;
using UnityEngine;

public class UIPSPool : MonoSingletonBase<UIPSPool>
{
    private SpawnPool uiPSPool;
    private List<UIPSParam> PSList;

    public override void Init()
    {
        uiPSPool = PoolManager.Pools["UIPSPool"];
        PSList = new List<UIPSParam>();
    }

    public void PlayPS(UIPSParam param)
    {
        Transform psObj = uiPSPool.Spawn(param.psName);
        if (psObj == null)
        {
            Debug.LogError("No this PS : " + param.psName);
            return;
        }

        param.psTrans = psObj;
        param.ps = psObj.GetComponent<ParticleSystem>();
        PSList.Add(param);
    }

    public void Recycle(UIPSParam psParam)
    {
        // After one recycle the psTrans field is null, so recycling twice does nothing.
        if (psParam == null || psParam.psTrans == null)
            return;
        uiPSPool.Despawn(psParam.psTrans, transform);
        PSList.Remove(psParam);
        psParam.delayTime = -1;
        psParam.ps = null;
        psParam.psParent = null;
        psParam.psTrans = null;
        psParam = null;
    }

    private void LateUpdate()
    {
        float dt = Time.deltaTime;
        // Runs backwards because Recycle removes the current entry from PSList.
        for (int i = PSList.Count - 1; i >= 0; i--)
        {
            // A negative delay passed to PlayPS skips placement, activation and Play entirely, and
            // the entry goes straight to recycle counting.
            if (PSList[i].delayTime >= 0)
            {
                // A delay of 0 fails this test at once, so the effect starts on the first
                // LateUpdate after PlayPS.
                if (PSList[i].delayTime > PSList[i].delayCountTime)
                    PSList[i].delayCountTime += dt;
                else
                {
                    if (PSList[i].psParent != null)
                        PSList[i].psTrans.SetParent(PSList[i].psParent);
                    PSList[i].psTrans.localPosition = PSList[i].m_pos;
                    PSList[i].psTrans.localScale = PSList[i].m_scale;
                    PSList[i].psTrans.localEulerAngles = PSList[i].m_rotate;
                    PSList[i].psTrans.gameObject.SetActive(true);
                    if (PSList[i].ps != null)
                    {
                        PSList[i].ps.Play();
                    }
                    // 清除Trail操作
                    if (PSList[i].needClearTrail)
                    {
                        Util.DoForAllChild(
                            PSList[i].psTrans,
                            (obj) =>
                            {
                                TrailRenderer trailRenderer;
                                if ((trailRenderer = obj.GetComponent<TrailRenderer>()) != null)
                                    trailRenderer.Clear();
                            }
                        );
                    }
                    // Setting -1 ends the delay phase. Because of the else-if, recycle counting
                    // only starts on the next frame.
                    PSList[i].delayTime = -1;
                }
            }
            else if (PSList[i].recycleTime >= 0)
            {
                // Counting starts at -1, so a recycleTime of 2 despawns about 3 seconds after
                // playing. A negative recycleTime is never recycled here and needs an explicit
                // Recycle call.
                PSList[i].recycleCountTime += dt;
                if (PSList[i].recycleTime <= PSList[i].recycleCountTime)
                    Recycle(PSList[i]);
            }
        }
    }
}

public class UIPSParam
{
    public string psName;
    public ParticleSystem ps;
    public Transform psTrans;
    public Transform psParent;
    public float delayTime;
    public float recycleTime;
    public bool needClearTrail;
    public Vector3 m_pos = Vector3.zero;
    public Vector3 m_scale = Vector3.zero;
    public Vector3 m_rotate = Vector3.zero;
    public float delayCountTime = 0;
    public float recycleCountTime = -1;

    /// <summary>
    /// Scale is forced to one here, replacing the zero field default, and both counters restart.
    /// </summary>
    public UIPSParam(string name, float recycle, float delay, Transform parent, Vector3 pos)
    {
        psName = name;
        delayTime = delay;
        recycleTime = recycle;
        psParent = parent;
        m_pos = pos;
        m_rotate = Vector3.zero;
        m_scale = Vector3.one;
        needClearTrail = false;
        recycleCountTime = -1;
        delayCountTime = 0;
    }

    /// <summary>
    /// Shorthand for no delay and a zero local position.
    /// </summary>
    public UIPSParam(string name, float recycle, Transform parent) : this(name, recycle, 0, parent, Vector3.zero)
    {
    }
}
