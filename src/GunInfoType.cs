/// <summary>
/// 枪参数变化的自动解除引导
/// </summary>
public enum GunInfoType
{
	/// <summary>
	/// 后坐力
	/// </summary>
	Recoil = 1,

	/// <summary>
	/// 腰射精准度
	/// </summary>
	WaistShotPrecision = 2,

	/// <summary>
	/// 射击距离
	/// </summary>
	ShotDistance = 3,
}
