/// <summary>
/// Normal is 0 and None is 1, so default(FingerType) yields Normal.
/// </summary>
public enum FingerType
{
	Normal,
	None,
}
