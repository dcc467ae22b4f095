/// <summary>
/// KillByBullet is 0, so an unset value reads as death by gunshot.
/// </summary>
public enum DeadType
{
	KillByBullet,//枪击致死
	KillByBleed//流血致死
}
