/*
 * Keeps one map system per MapType and sends icon recycling to them. Dead icons go only to the big
 * map, and other icons go to the mini map and then the big map. Both maps must be registered
 * before any recycling.
 */
using System.Collections.Generic;

/// <summary>
/// 地图系统管理：小地图和大地图在Init时注册，图标的回收由这里转给持有该图标的地图
/// </summary>
public class MapManager : MonoSingletonBase<MapManager>
{
    private Dictionary<MapType, MapSystemBase> mapSystemDict = new Dictionary<MapType, MapSystemBase>();

    public override void Init()
    {
        mapSystemDict.Clear();
    }

    public void RegisterMapSystem(MapType mapType, MapSystemBase mapSystem)
    {
        mapSystemDict[mapType] = mapSystem;
    }

    /// <summary>
    /// 尸体图标只在大地图上创建（BigMapSystem.CreateMapDinosaurDeadItem），恐龙图标两张地图都有
    /// </summary>
    public void RecyleMapIcon(MapIcon mapIcon)
    {
        if (mapIcon.mapIconParam.category != MapIconType.Dead)
        {
            mapSystemDict[MapType.MiniMap].RecyleMapIcon(mapIcon);
        }
        mapSystemDict[MapType.BigMap].RecyleMapIcon(mapIcon);
    }
}
