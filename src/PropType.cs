/// <summary>
/// Ids start at 1001, not 0, so default 0 names no prop.
/// </summary>
public enum PropType
{
	Coin = 1001,//金币
	Exp = 1002//猎人经验
}
