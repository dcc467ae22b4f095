/// <summary>
/// FootMark is 0 and BloodStain is 1, so default yields FootMark.
/// </summary>
public enum TraceType
{
	FootMark,
	BloodStain
}
