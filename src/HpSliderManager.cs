using PathologicalGames;
using UnityEngine;

/// <summary>
/// 恐龙头顶血条的对象池（与TraceUIManager同样的池："UIItemPool"）
/// </summary>
public class HpSliderManager : MonoSingletonBase<HpSliderManager>
{
    private SpawnPool uiItemPool;

    public override void Init()
    {
        uiItemPool = PoolManager.Pools["UIItemPool"];
    }

    /// <summary>
    /// 取一个血条挂到恐龙头上；Init后是隐藏的，由调用者显示
    /// </summary>
    public HeadHpSlider SpawnHpSlider(EnemyAnimal animal)
    {
        HeadHpSlider hpSlider = GetPool().Spawn("HeadHpSlider").GetComponent<HeadHpSlider>();
        hpSlider.gameObject.SetActive(true);
        hpSlider.Init(animal);
        return hpSlider;
    }

    public void RecyleHpSlider(HeadHpSlider hpSlider)
    {
        // 先挂回池子下再回收，免得继续跟着恐龙
        hpSlider.transform.SetParent(GetPool().transform);
        GetPool().Despawn(hpSlider.transform);
    }

    //GameMgr不调用这个管理器的Init，所以第一次用时取池
    private SpawnPool GetPool()
    {
        if (uiItemPool == null)
        {
            Init();
        }
        return uiItemPool;
    }
}
