/*
 * Returns a head health bar to the "UIItemPool" spawn pool. The pool is looked up by name on every
 * call, and Init does nothing.
 */
using PathologicalGames;

/// <summary>
/// 把恐龙头顶血条回收到对象池（与TraceUIManager同样的池："UIItemPool"）
/// </summary>
public class HpSliderManager : MonoSingletonBase<HpSliderManager>
{
    public override void Init()
    {

    }

    public void RecyleHpSlider(HeadHpSlider hpSlider)
    {
        SpawnPool uiItemPool = PoolManager.Pools["UIItemPool"];
        // 先挂回池子下再回收，免得继续跟着恐龙
        hpSlider.transform.SetParent(uiItemPool.transform);
        uiItemPool.Despawn(hpSlider.transform);
    }
}
