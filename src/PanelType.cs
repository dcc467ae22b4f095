/// <summary>
/// Panels take 0 to 20 by position. None sits apart at 200, so appending panels won't collide with
/// it.
/// </summary>
public enum PanelType
{
	MainUIPanel,//首页
	GameUIPanel,//游戏界面
	InfoPanel,//信息界面
	SettingPanel,//设置
	EquipWeaponPanel,//武器详细数值解析界面
	LevelInfoPanel,//选关信息界面
	SelectLevelPanel,//选关界面
	WeaponPanel,//武器界面
	GuidePanel,//引导界面
	HunterPanel,//猎人图鉴
	RewardMissionPanel,//悬赏界面
	LevelEndPanel,//关卡结束界面
	PausePanel,//暂停界面
	TipsPanel,//提示界面
	LevelConclusionPanel,//关卡结算界面
	TrophyPanel,//目标信息
	StartGamePanel,//开始游戏界面
	DinosaurTraceGuidePanel,//恐龙足迹引导界面
	DinosaurTrophyGuidePanel,//恐龙目标引导界面
	ShopPanel,//商店界面
	GiftPanel,//礼包界面
	None = 200
}
