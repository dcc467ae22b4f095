/// <summary>
/// Damage is 0, so an unset popup kind reads as Damage.
/// </summary>
public enum PopUpType
{
	/// <summary>
	/// 伤害
	/// </summary>
	Damage,
	/// <summary>
	/// 经验
	/// </summary>
	Exp,
	/// <summary>
	/// 掉落金币
	/// </summary>
	Coin
}
