/*
 * Camera state enum, where Free has the value zero and Lock has the value one.
 */
using ZFramework;

public enum CameraVisual
{
	Free,
	Lock
}
