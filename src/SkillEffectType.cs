/// <summary>
/// Values are explicit and grouped as 11–15, 21–26, 31–34 and 41–42. Declaration order does not
/// match value order, and no member is 0.
/// </summary>
public enum SkillEffectType
{
	// 猎人技能
	All_AddSpareBulletsAmount = 15,//所有猎人 +储存弹药数量
	All_TraceMapIconEnable = 11,//所有猎人地图追踪目标图标开启
	All_ReduceBreathInfluence = 14,//减少射击时晃动幅度

	Survival_ReducePlayerNoise = 12, //减少角色跑动制造的噪音
	Survival_AddMissionAward = 13, //增加悬赏任务完成奖励
	Survival_AddHearing = 21, //增强听觉
	Survival_ReduceFootprintCT = 22, //增加脚印生存时间
	Survival_AddCorpseIntegrity = 23, //增加恐龙尸体的完整性
	Survival_HearingDistanceEnable = 31, //显示听觉范围内的脚步声
	Survival_ShowClearFootprint = 32, //清晰显示脚印

	Sniper_AddAimingSpeed = 24, //增加瞄准速度
	Sniper_AddShootDistance = 33, //狙击_增加射击距离
	Sniper_AddFirstShootDamage = 41, //狙击_提升首发枪伤

	Shotgun_ReduceRecoilAndCoolTime = 25, //降低后坐力和射击冷却时间
	Shotgun_AddNumberOfBulletsFired = 34, //增加霰弹枪单发产生的子弹数
	Shotgun_AddBleedAndDamageDistance = 42, //霰弹枪_天生携带流血/伤害+射程

	Handgun_AddMoveSpeed = 26, //手枪_增加移动速度
}
