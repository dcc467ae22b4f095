/// <summary>
/// Eight icon kinds valued 0 to 7; default(MapIconType) yields self.
/// </summary>
public enum MapIconType
{
	self,
	Mark,
	Mission,
	Arrow,
	Sound,
	Trace,
	Dead,
	Dinosaur//无限地图中恐龙图标
}
