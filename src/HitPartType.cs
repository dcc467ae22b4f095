/// <summary>
/// Seven hit parts valued 0 to 6, so default(HitPartType) yields Head.
/// </summary>
public enum HitPartType
{
	Head,
	Neck,
	Body,
	Leg,
	Tail,
	Heart,
	Brain,
}
