/// <summary>
/// Values start at 1, so default 0 names no gift. Coin amounts are not in value order.
/// </summary>
public enum GiftType
{
    Coin_20000 = 1,

    Coin_100000 = 2,

    /// <summary>
    /// 主界面(武器界面/猎人界面/悬赏界面)内购图片
    /// </summary>
    InfiniteBullet = 3,

    /// <summary>
    /// 游戏界面购买图片(销毁子弹/无限地图提示)
    /// </summary>
    MapTips = 4,

    /// <summary>
    /// 通关奖励双倍领取;
    /// </summary>
    Coin_50000 = 5,

    /// <summary>
    /// 通关奖励升级技能点
    /// </summary>
    SkillPoint_5 = 6,

    /// <summary>
    /// 购买武器
    /// </summary>
    Weapon = 7,

    /// <summary>
    /// 购买升级猎人技能点
    /// </summary>
    SkillPoint_20 = 8
}
