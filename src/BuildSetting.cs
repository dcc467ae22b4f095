/*
 * Lazily loads the single BuildSetting asset from Resources on the first read of Instance and
 * keeps it in a static field. The fields are build-time switches for ads, gift packs,
 * purchase-button effects, the shop, the gift version and the language.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 打包设置（渠道开关），从Resources的"Config/BuildSetting"加载。
/// </summary>
public class BuildSetting : ScriptableObject
{
    static private BuildSetting _instance = null;
    static public BuildSetting Instance
    {
        get
        {
            // Resources.Load returns null when the asset is absent, so in that case every read of
            // Instance tries again and returns null.
            if (_instance == null)
            {
                _instance = Resources.Load<BuildSetting>("Config/BuildSetting");
            }
            return _instance;
        }
    }

    [Header("显示激励广告")]
    public bool IsShowAds = true;
    [Header("广告按钮上显示广告图标")]
    public bool IsShowAdsIcon = true;

    [Header("礼包A（地图提示）")]
    public bool aPackageEnable = true;
    [Header("礼包B（无限子弹）")]
    public bool bPackageEnable = true;
    [Header("礼包C（金币）")]
    public bool cPackageEnable = true;

    [Header("购买按钮缩放效果")]
    public bool btnScaleEnable = false;
    [Header("购买按钮手指效果")]
    public bool btnFingerEnable = false;
    [Header("购买按钮特效")]
    public bool btnFxEnable = false;

    [Header("商店开关")]
    public bool shopEnable = true;

    /// <summary>
    /// 免费包：购买不走计费直接成功。必须为false。
    /// </summary>
    [Header("免费包")]
    public bool isFree = false;

    /// <summary>
    /// 每日广告礼包次数上限（20与GameExtension.GetDailyGiftTimes的默认值相同）
    /// </summary>
    public Dictionary<ADGiftType, int> giftShowTimeLimitDict = new Dictionary<ADGiftType, int>()
    {
        { ADGiftType.CoinGift, 20 },
    };

    [Header("礼包版本")]
    public GiftVersionType giftVersionType = GiftVersionType.ShenHe;

    [Header("语言")]
    public LanguageType language = LanguageType.CN;
}
