/// <summary>
/// Three members valued 0 to 2; default(GiftVersionType) yields ShenHe.
/// </summary>
public enum GiftVersionType
{
    ShenHe,
    LiBaoBai,
    LiBaoHei
}
