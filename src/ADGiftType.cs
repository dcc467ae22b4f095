/// <summary>
/// Enumerates ad gift kinds; CoinGift is the only member, valued 0.
/// </summary>
public enum ADGiftType
{
	CoinGift
}
