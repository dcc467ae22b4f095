/*
 * Internal contract exposing a read-only isSingletonObject flag, usable only within its own
 * assembly.
 */
using ZFramework;

internal interface ISingletonMonoBehaviour
{
	bool isSingletonObject { get; }
}
