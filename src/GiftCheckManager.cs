/*
 * Counts how often each gift offer is triggered and opens the gift panel once a type's count
 * reaches its threshold from the player's gift version data. Init must run first: it loads that
 * data, copies the package and button-effect switches from BuildSetting into it, and rebuilds the
 * per-type counters. CheckGift applies the shop, guide, build and purchase gates. AddGiftShowTime
 * then raises the counter, compares it with the threshold and calls ShowGiftPanel, which fills
 * GiftPanel before showing it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftCheckManager : MonoSingletonBase<GiftCheckManager>
{
    /// <summary>
    /// This field is set in Init and dereferenced by CheckGift, AddGiftShowTime and ResetDict, so
    /// Init has to run before any of them.
    /// </summary>
    private BaseGiftVersionParam giftVersionParam;
    //记录每个gift每次展示的累计次数
    private Dictionary<GiftType, int> giftCurShowTimesDict = new Dictionary<GiftType, int>();

    public GiftCheckManager()
    {
        
    }

    public override void Init()
    {
        //获得数据
        this.giftVersionParam = PlayerData.Instance.GetGiftVersionParam(BuildSetting.Instance.giftVersionType);
        //设置礼包开关
        this.giftVersionParam.isAPackage = BuildSetting.Instance.aPackageEnable;
        this.giftVersionParam.isBPackage = BuildSetting.Instance.bPackageEnable;
        this.giftVersionParam.isCPackage = BuildSetting.Instance.cPackageEnable;
        this.giftVersionParam.btnScaleEffectEnable = BuildSetting.Instance.btnScaleEnable;
        this.giftVersionParam.btnFingerEffectEnable = BuildSetting.Instance.btnFingerEnable;
        this.giftVersionParam.btnFxEffectEnable = BuildSetting.Instance.btnFxEnable;
        //重置数据
        this.ResetDict();
        //在创建或是加入新场景时设置为DontDestroy
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 检查礼包(礼包类型、弹出时间、弹出次数)
    /// </summary>
    public void CheckGift(GiftType giftType)
    {
        if (BuildSetting.Instance.shopEnable == false)
        {
            return;
        }
        // No gift is counted until the guide is complete, and never for the review (ShenHe) version or English
        // builds.
        if (!PlayerData.Instance.GetGuideAllComplishState() || BuildSetting.Instance.giftVersionType == GiftVersionType.ShenHe || BuildSetting.Instance.language == LanguageType.EN)
        {
            return;
        }
        // Only these four types are counted here; any other type passes through with no effect.
        // Each type is gated by its package switch and skipped once its purchase or enable flag in
        // giftInfo is set.
        switch (giftType)
        {
            //监测20000金币礼包
            case GiftType.Coin_20000:
                if (this.giftVersionParam.isCPackage == true)
                {
                    if (PlayerData.Instance.playerData.giftInfo.coin20000BuyState == false)
                    {
                        this.AddGiftShowTime(giftType);
                    }
                }
                break;
            //监测100000金币礼包
            case GiftType.Coin_100000:
                if (this.giftVersionParam.isCPackage == true)
                {
                    if (PlayerData.Instance.playerData.giftInfo.coin100000BuyState == false)
                    {
                        this.AddGiftShowTime(giftType);
                    }
                }
                break;
            //监测子弹礼包
            case GiftType.InfiniteBullet:
                if (this.giftVersionParam.isBPackage == true)
                {
                    if (PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable == false)
                    {
                        this.AddGiftShowTime(giftType);
                    }
                }
                break;
            //监测地图提示礼包
            case GiftType.MapTips:
                if (this.giftVersionParam.isAPackage == true)
                {
                    if (PlayerData.Instance.playerData.giftInfo.mapTipsEnable == false)
                    {
                        this.AddGiftShowTime(giftType);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// 增加GiftTypes的累计次数(礼包类型)
    /// </summary>
    private void AddGiftShowTime(GiftType giftType)
    {
        //增加累计次数
        int curShowTime = ++giftCurShowTimesDict[giftType];
        //取配置表中门槛次数
        int thresholdShowTime = this.giftVersionParam.giftInfoParams[(int)giftType - 1].triggerParam;
        //当累计次数到达门槛次数时弹出面板
        if (curShowTime >= thresholdShowTime)
        {
            // GiftType values start at 1, hence the -1 when indexing giftInfoParams. With a
            // threshold of 3, the panel opens on the third counted check and the counter drops
            // back to 0, so the next showing needs three more checks.
            ShowGiftPanel(giftType);
            //清空累计次数
            giftCurShowTimesDict[giftType] = 0;
        }
    }

    /// <summary>
    /// 弹出礼包面板
    /// </summary>
    public void ShowGiftPanel(GiftType giftType)
    {
        // The gift type is set on GiftPanel before the panel is shown; the switch below only logs.
        GiftPanel.Instance.SetData(giftType);
        UIManager.Instance.ShowPanel(PanelType.GiftPanel);
        switch (giftType)
        {
            //监测20000金币礼包
            case GiftType.Coin_20000:
                Debug.Log("弹出金币20000礼包");
                break;
            //监测100000金币礼包
            case GiftType.Coin_100000:
                Debug.Log("弹出金币100000礼包");
                break;
            //监测子弹礼包
            case GiftType.InfiniteBullet:
                Debug.Log("弹出无限子弹礼包");
                break;
            //监测地图提示礼包
            case GiftType.MapTips:
                Debug.Log("弹出地图提示礼包");
                break;
            case GiftType.Coin_50000:
                Debug.Log("弹出金币50000礼包");
                break;
            case GiftType.SkillPoint_5:
                Debug.Log("弹出获得5技能点礼包");
                break;
            case GiftType.Weapon:
                Debug.Log("弹出解锁全部武器礼包");
                break;
            case GiftType.SkillPoint_20:
                Debug.Log("弹出获得20技能点礼包");
                break;
        }
    }

    /// <summary>
    /// 带有累计次数的字典
    /// </summary>
    public void ResetDict()
    {
        // Clear comes first because Dictionary.Add throws on an existing key. Keys run from
        // GiftType 1 up to the number of IDs in GiftData. Each counter starts from the matching
        // giftInfoParams entry's triggerParam, or 0 when that entry is missing or null.
        giftCurShowTimesDict.Clear();
        int giftTypeCounts = GiftData.Instance.GetIDList().Count;
        for (int i = 0; i < giftTypeCounts; i++)
        {
            GiftType giftType = (GiftType)(i + 1);
            int curShowTimes = 0;
            if (i < this.giftVersionParam.giftInfoParams.Count && this.giftVersionParam.giftInfoParams[i] != null)
            {
                curShowTimes = this.giftVersionParam.giftInfoParams[i].triggerParam;
            }
            giftCurShowTimesDict.Add(giftType, curShowTimes);
        }
    }
}
