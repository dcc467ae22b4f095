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
    /// 尸体图标只在大地图上创建（BigMapSystem.CreateMapDinosaurDeadItem），
    /// 痕迹图标只在小地图上（MiniMapSystem.CreateMapTraceItem），其余图标两张地图都有
    /// </summary>
    public void RecyleMapIcon(MapIcon mapIcon)
    {
        if (mapIcon == null)
        {
            return;
        }
        switch (mapIcon.mapIconParam.category)
        {
            case MapIconType.Dead:
                RecyleMapIcon(MapType.BigMap, mapIcon);
                break;
            case MapIconType.Trace:
                RecyleMapIcon(MapType.MiniMap, mapIcon);
                break;
            default:
                RecyleMapIcon(MapType.MiniMap, mapIcon);
                RecyleMapIcon(MapType.BigMap, mapIcon);
                break;
        }
    }

    private void RecyleMapIcon(MapType mapType, MapIcon mapIcon)
    {
        MapSystemBase mapSystem;
        if (mapSystemDict.TryGetValue(mapType, out mapSystem) && mapSystem != null)
        {
            mapSystem.RecyleMapIcon(mapIcon);
        }
    }
}
