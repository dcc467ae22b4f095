/// <summary>
/// Ordered small to big as 0 to 2, so numeric comparison follows size.
/// </summary>
public enum FootprintType
{
	/// <summary>
	/// 小恐龙脚印
	/// </summary>
	Small,
	/// <summary>
	/// 中恐龙脚印
	/// </summary>
	Mid,
	/// <summary>
	/// 大恐龙脚印
	/// </summary>
	Big,
}
