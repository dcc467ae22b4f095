/*
 * Small enums for roles, masks, pop-ups, dialogs, maps and clicks, plus IFade, an interface
 * exposing a readable and writable float Range.
 */
using System;

public enum RoleDir
{
	Left,
	Right,
	None
}

public enum MaskType
{
	None,
	Circle,
	Rect
}

public enum PopUpDir
{
	Left,
	Right,
	Up
}

public enum ShowType
{
	None,
	Clone,
	Mask
}

public enum DialogDir
{
	Left,
	Right,
	Top,
	Bottom,
	Mid
}

public enum MapType
{
	MiniMap,
	BigMap
}

public enum MapIconState
{
	Normal,
	Dead
}

public enum ClickType
{
	FullScreen,
	Button
}

public interface IFade
{
	float Range { get;set; }
}
