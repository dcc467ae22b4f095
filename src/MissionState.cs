/// <summary>
/// UnderWay is 0, so the default state is available, not locked.
/// </summary>
public enum MissionState
{
	/// <summary>
	/// 可接
	/// </summary>
	UnderWay,
	/// <summary>
	/// 冷却倒计时
	/// </summary>
	CountDown,
	/// <summary>
	/// 未解锁
	/// </summary>
	Lock
}
