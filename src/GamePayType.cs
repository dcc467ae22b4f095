/// <summary>
/// 商店支付类型：金币/钻石
/// </summary>
public enum GamePayType
{
    /// <summary>
    /// Coin is 0, so an unset pay type means coins.
    /// </summary>
    Coin,
    Jewel
}
