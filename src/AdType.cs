/// <summary>
/// Values are implicit, so each member's number is its position in this list; inserting or
/// reordering a member shifts every later value. Names mix lowercase underscore style with
/// PanelName_Hide style. ToString() returns them exactly as written, so renaming a member changes
/// any text built from it. coinGift is a separate member from ADGiftType.CoinGift.
/// </summary>
public enum AdType
{
	/// <summary>
	/// 打开猎人图鉴界面
	/// </summary>
	open_hunter_page,

	/// <summary>
	/// 猎人界面关闭
	/// </summary>
	HunterPanel_Hide,

	/// <summary>
	/// 打开武器图鉴界面
	/// </summary>
	open_weapon_page,

	/// <summary>
	/// 武器界面关闭
	/// </summary>
	WeaponPanel_Hide,

	/// <summary>
	/// 打开悬赏界面
	/// </summary>
	open_mission_page,

	/// <summary>
	/// 悬赏界面关闭
	/// </summary>
	RewardMissionPanel_Hide,

	/// <summary>
	/// 设置界面打开
	/// </summary>
	SettingPanel_Show,

	/// <summary>
	/// 设置界面关闭
	/// </summary>
	SettingPanel_Hide,

	/// <summary>
	/// 大厅界面打开
	/// </summary>
	open_home_page,

	/// <summary>
	/// 大厅界面关闭
	/// </summary>
	MainUIPanel_Hide,

	/// <summary>
	/// 打开选择关卡界面
	/// </summary>
	open_choose_level,

	/// <summary>
	/// 选择关卡界面关闭
	/// </summary>
	SelectLevelPanel_Hide,

	/// <summary>
	/// 选关信息界面打开
	/// </summary>
	LevelInfoPanel_Show,

	/// <summary>
	/// 选关信息界面关闭
	/// </summary>
	LevelInfoPanel_Hide,

	/// <summary>
	/// 点击解除物品遮挡按钮
	/// </summary>
	click_pick_up,

	/// <summary>
	/// 目标信息界面关闭
	/// </summary>
	TrophyPanel_Hide,

	/// <summary>
	/// 点击小地图
	/// </summary>
	click_minimap,

	/// <summary>
	/// 关闭大地图
	/// </summary>
	BigMap_Hide,

	/// <summary>
	/// 关卡内点击结算界面打开
	/// </summary>
	open_settlement_page,

	/// <summary>
	/// 结算界面关闭
	/// </summary>
	LevelConclusionPanel_Hide,

	/// <summary>
	/// 点击暂停界面按钮
	/// </summary>
	open_pause_page,

	/// <summary>
	/// 暂停界面关闭
	/// </summary>
	PausePanel_Hide,

	/// <summary>
	/// 点击开始游戏按钮
	/// </summary>
	open_battle_page,

	/// <summary>
	/// 点击商店购买子弹按钮
	/// </summary>
	open_weapon_shop,

	/// <summary>
	/// 点击切换子弹种类按钮
	/// </summary>
	action_change_chapter,

	/// <summary>
	/// 点击退出按钮
	/// </summary>
	ExitGame,

	/// <summary>
	/// 悬赏界面点击看广告双倍领取按钮
	/// </summary>
	click_double_reward,

	/// <summary>
	/// 点击未解锁的悬赏按钮
	/// </summary>
	click_mission_tips,

	/// <summary>
	/// 点击猎人图鉴的重置按钮
	/// </summary>
	click_hunter_reset,

	/// <summary>
	/// 点击重做悬赏按钮
	/// </summary>
	click_refresh_mission,

	/// <summary>
	/// 通关奖励--金币包
	/// </summary>
	coinGift,
	
	/// <summary>
	/// 内购相关
	/// </summary>
	
	/// 1.内购动画中，购买道具花费的是增加子弹、增加技能点
	click_addGunClip,
	/// 2.关卡结算页面的广告banner
	levelEnd_Banner,
	/// 3.内购界面关闭
	GiftPanel_Hide,
}
