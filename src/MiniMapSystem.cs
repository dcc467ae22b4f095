/*
 * Draws the minimap. Each frame it keeps the map background aligned with the player's icon and
 * places the other icons, the mark, direction arrows and sound waves relative to it. Init loads
 * the map and background sprites named after the active scene. Show refreshes state and restores
 * the mark and its arrow when GameData holds a mark position. Arrow, sound and trace items come
 * from the shared UI pool, and sound items go back through RecyleSoundItem. Most of the shared
 * state, such as mapBgTrans, markItem and the icon lists, lives in MapSystemBase.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

/// <summary>
/// 雷达
/// </summary>
public class MiniMapSystem : MapSystemBase
{
    /// <summary>
    /// 箭头容器
    /// </summary>
    public Transform mapArrowContainer;
    /// <summary>
    /// 地图
    /// </summary>
    public Image map;
    /// <summary>
    /// 小地图背景
    /// </summary>
    public Image mapBG;
    /// <summary>
    /// 箭头所有对象
    /// </summary>
    List<MapArrowItem> mapArrowItems = new List<MapArrowItem>();
    /// <summary>
    /// 声波所有对象
    /// </summary>
    List<MapSoundItem> mapSoundItems = new List<MapSoundItem>();
    /// <summary>
    /// 标记箭头实例
    /// </summary>
    MapArrowItem mapMarkArrowItem;
    /// <summary>
    ///  初始大小
    /// </summary>
    Vector2 oriMapSize;
    /// <summary>
    /// 初始位置
    /// </summary>
    Vector2 oriMapPos;
    /// <summary>
    /// Assigned only by the first instance whose Init runs.
    /// </summary>
    public static MiniMapSystem Instance=null;
    public override void Init()
    {
        base.Init();

        if(Instance==null)
        {
            Instance = this;
        }
        // Captured before any update moves mapBgTrans.
        oriMapSize = mapBgTrans.sizeDelta;
        oriMapPos = mapBgTrans.localPosition;

        string sceneName = SceneManager.GetActiveScene().name;
        // An active scene named "Level1" loads "ditu-Level1" and "ditu-Level1-miniMapdi"; each
        // scene needs both sprites in the big atlas.
        map.sprite= AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, StringUtils.Format("ditu-{0}", sceneName));
        mapBG.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, StringUtils.Format("ditu-{0}-miniMapdi", sceneName));

        map.SetNativeSize();
        mapBG.SetNativeSize();
    }
    public override void Show()
    {
        base.Show();
        InitRefreshInfo();
        //标记图标位置刷新
        if (GameData.Instance.markWorldPos != Vector3.zero)
        {
            markItem.gameObject.SetActive(true);
            markItem.transform.localPosition = GetMiniMapMarkItemPosByWorld(GameData.Instance.markWorldPos);
            // Creates the arrow only once, even across repeated Show calls.
            if(mapMarkArrowItem==null)
            {
                CreateArrowItem();
            }
        }
    }
    /// <summary>
    /// 地图更新
    /// </summary>
    /// <param name="dt"></param>
    public override void MapUpdate(float dt)
    {
        base.MapUpdate(dt);
        // Nothing is placed until the base class reports initialization.
        if (isInit)
        {
            // 调整地图大小
            mapSize = mapBgTrans.sizeDelta;

            //刷新物体位置
            for (int i = 0; i < mapIconItems.Count; i++)
            {
                // Inactive icons are skipped and keep their last position.
                if (mapIconItems[i].gameObject.activeSelf)
                {
                    SetMiniMapIconState(mapIconItems[i]);
                    mapIconItems[i].UpdateInfo(dt);
                }
            }
            //刷新标记物体
            if (markItem.gameObject.activeSelf)
            {
                markItem.transform.localPosition = GetMiniMapMarkItemPosByWorld(GameData.Instance.markWorldPos);
            }
            //刷新箭头指引
            for (int i = 0; i < mapArrowItems.Count; i++)
            {
                mapArrowItems[i].UpdateInfo(dt);
            }

            //获得声波信息
            for (int i = 0; i < mapSoundItems.Count; i++)
            {
                mapSoundItems[i].UpdateInfo(dt);
            }
            //刷新自己位置
            SetMiniMapIconState(selfMapIconItem);
            selfMapIconItem.UpdateInfo(dt);
        }
    }
    /// <summary>
    /// 设置小地图中的图标Item的状态
    /// </summary>
    /// <param name="item"></param>
    public override void SetMiniMapIconState(MapIconItem item)
    {
        // The player's own (self) icon moves mapBgTrans itself, while other icons add mapBgTrans's position.
        // Icons placed before the self one in a frame use the previous offset.
        if(item.mapIconObj.mapIconParam.category==MapIconType.self)
        {
            Vector3 mapPos = GetMiniMapPositionByWorld(item.mapIconObj.transform.position, true);
            // With mapBgTrans at (10,0) and mapPos at (4,0), the offset is (-6,0), and mapBG
            // shifts by the same (-6,0) so it stays aligned.
            Vector3 offsetPos = mapPos - mapBgTrans.localPosition;
            mapBgTrans.localPosition = mapPos;
            mapBG.transform.localPosition += offsetPos;
        }
        else
        {
            item.transform.localPosition = GetMiniMapPositionByWorld(item.mapIconObj.transform.position,false) + new Vector2(mapBgTrans.localPosition.x, mapBgTrans.localPosition.y);
        }
        if(item.mapIconObj.mapIconParam.isRotate)
        {
            // The world yaw is negated because a UI z rotation turns the other way; an object with
            // yaw 90 gets an icon z of -90.
            item.transform.localEulerAngles = new Vector3(0, 0, -item.mapIconObj.transform.localEulerAngles.y);
        }
        
    }
    /// <summary>
    /// 创建箭头实例
    /// </summary>
    public void CreateArrowItem()
    {
        // Only one mark arrow exists; mapMarkArrowItem guards repeat calls.
        if (mapMarkArrowItem != null)
            return;
        MapArrowItem item = uiItemPool.Spawn("MapArrowItem").GetComponent<MapArrowItem>();
        item.transform.SetParent(mapArrowContainer);
        MapIconParam param = new MapIconParam();
        param.textureIcon = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "dingweizhishi");
        param.category = MapIconType.Arrow;
        item.Init(param,MapType.MiniMap);
        mapArrowItems.Add(item);
        mapMarkArrowItem = item;
        Debug.Log("创建mark");
    }
    /// <summary>
    /// 创建声波item
    /// </summary>
    /// <param name="soundWorldPos"></param>
    public void CreateMapSoundItem(Vector3 soundWorldPos)
    {
        MapSoundItem item = uiItemPool.Spawn("MapSoundItem").GetComponent<MapSoundItem>();
        // Spawned hidden, and kept in the list so that MapUpdate updates it.
        item.gameObject.SetActive(false);
        item.transform.SetParent(mapArrowContainer);
        MapIconParam param=new MapIconParam()
        {
            textureIcon= AtlasManager.Instance.GetSprite(AtlasType.UIAtlas,"texiao-shengbo"),
            category=MapIconType.Sound,
            iconScale=1f,
            isBlinking=true,
        };
        item.Init(param,soundWorldPos,MapType.MiniMap);
        mapSoundItems.Add(item);
    }
    /// <summary>
    /// 创建item
    /// </summary>
    /// <param name="mapIcon"></param>
    public void CreateMapTraceItem(MapIcon mapIcon)
    {
        MapIconItem item = uiItemPool.Spawn("MapIconItem").GetComponent<MapIconItem>();
        item.transform.SetParent(mapIconContainer);
        mapIconList.Add(mapIcon);
        mapIconItems.Add(item);
        // The list, item list and dictionary are filled together; adding the same MapIcon twice
        // throws at this Add.
        mapIconDict.Add(mapIcon, item);
        item.Init(mapIcon,MapType.MiniMap);
    }
    /// <summary>
    /// 设置自己死亡的位置
    /// </summary>
    /// <param name="pos"></param>
    public override void SetLastDeadPos(Vector3 pos)
    {
        base.SetLastDeadPos(pos);
    }

    /// <summary>
    /// 获得标记的距离
    /// </summary>
    /// <returns></returns>
    public float GetMarkItemDistance()
    {
        // Measures between the two icons' UI transforms, so the result is in UI units, not
        // game-world distance.
        return Vector3.Distance(markItem.transform.position, selfMapIconItem.transform.position);
    }
    /// <summary>
    /// 回收声波控件
    /// </summary>
    /// <param name="soundItem"></param>
    public void RecyleSoundItem(MapSoundItem soundItem)
    {
        // Returns the item to the pool and also removes it from the list, so MapUpdate stops
        // updating it.
        uiItemPool.Despawn(soundItem.transform);
        mapSoundItems.Remove(soundItem);
    }
}
