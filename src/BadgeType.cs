/// <summary>
/// 徽徽类型
/// </summary>
public enum BadgeType
{
	/// <summary>
	/// None is 0, so an unset badge field reads as None.
	/// </summary>
	None,
	Bronze,
	Sliver,
	Gold,
	Diamond
}
