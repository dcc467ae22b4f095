/*
 * Component placed on a tracked world object; it holds the icon settings that the map reads.
 */
using DG.Tweening;
using UnityEngine;

//用来挂在需要添加地图图标的物体上的脚本
public class MapIcon : MonoBehaviour
{
    public MapIconParam mapIconParam = new MapIconParam();
    public void Init(MapIconParam iconParam)
    {
        mapIconParam = iconParam;
    }
}
