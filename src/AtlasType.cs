/// <summary>
/// Two atlases with implicit values 0 and 1, in declaration order.
/// </summary>
public enum AtlasType
{
	/// <summary>
	/// UI图集
	/// </summary>
	UIAtlas,
	/// <summary>
	/// 大UI图集
	/// </summary>
	BigUIAtlas,
}
