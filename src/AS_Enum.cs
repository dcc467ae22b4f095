/// <summary>
/// Audio sub-item enums, where each member takes its declaration index as its integer value.
/// </summary>
public enum AudioSubItemType
{
	Clip,
	Item
}

public enum AudioPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously,
	StartLoopSequenceWithFirst,
	RandomNotSameTwiceOddsEvens
}
