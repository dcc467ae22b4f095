/// <summary>
/// Idle is 0, so an unset state reads as Idle.
/// </summary>
public enum StateType
{
	//待机状态
	Idle,
	//巡逻状态
	Patrol,
	//追逐状态
	Chase,
	//攻击状态
	Attack,
	//逃跑状态
	Escape,
	//死亡状态
	Death,
	//受伤状态
	Hurt,
	//剧情动作状态
	Motion,
	//吼叫状态
	Yell,
	//关心状态
	Care,
}
