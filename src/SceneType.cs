/// <summary>
/// UIScene is 0. Forest, Desert and Swamp follow as 1 to 3.
/// </summary>
public enum SceneType
{
	UIScene,//UI显示的空场景
	Forest,//森林
	Desert,//沙漠
	Swamp,//沼泽
}
