/// <summary>
/// UnFinish is 0, so a fresh value starts unfinished.
/// </summary>
public enum LevelMissionState
{
	/// <summary>
	/// 悬赏任务未完成
	/// </summary>
	UnFinish,
	/// <summary>
	/// 悬赏任务完成
	/// </summary>
	Finish
}
