/// <summary>
/// Starts at 1, so default 0 matches no gun type.
/// </summary>
public enum GunType
{
	//狙击枪
	Sniper = 1,
	//霰弹枪
	Shotgun,
	//手枪
	Handgun,
}
