/*
 * Hands out trace labels from the "UIItemPool" pool and takes them back. Init must run first,
 * because it caches the pool and the main camera that each spawned TraceUI needs before its own
 * Init.
 */
using PathologicalGames;
using UnityEngine;

public class TraceUIManager : MonoSingletonBase<TraceUIManager>
{
    private SpawnPool uiItemPool;
    private Camera mainCamera;

    public override void Init()
    {
        uiItemPool = PoolManager.Pools["UIItemPool"];
        mainCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
    }

    public TraceUI SpawnTraceUI()
    {
        TraceUI traceUI = uiItemPool.Spawn("TraceObj").GetComponent<TraceUI>();
        traceUI.gameObject.SetActive(true);
        traceUI.mainCamera = mainCamera;
        return traceUI;
    }

    public void RecyleTraceUI(TraceUI traceUI)
    {
        traceUI.transform.SetParent(uiItemPool.transform);
        uiItemPool.Despawn(traceUI.transform);
    }
}
