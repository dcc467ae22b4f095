/*
 * Map logic shared by the mini and big maps. Init registers the system with MapManager. It then
 * makes a pooled icon item for each enemy animal that carries a MapIcon, plus one for the player,
 * and places them all once. Finally it sets isInit, and subclasses' MapUpdate starts moving
 * tracked icons. Three parallel collections track the icons, and adding or recycling one must
 * update all three. World and map positions convert linearly around the terrain's position, using
 * a fixed 500 by 500 terrain and the current background size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using PathologicalGames;//对象池的命令空间


//小地图系统类
public class MapSystemBase : MonoBehaviour
{
    //第三方玩家，将要传入迷你地图UI中的信息类
    //显示每一个图标类，第三方玩家在Game中解析
    //界面中的标记点
    public MapIconItem markItem;

    protected Transform terrain;//地形trans
    protected Vector2 terrainSize;//地形的大小
    public RectTransform mapBgTrans;
    //迷你地图的大小
    protected Vector2 mapSize;

    //自身的Icon
    protected MapIcon selfMapIcon;
    //自身Icon的Item
    protected MapIconItem selfMapIconItem;

    public Transform mapIconContainer;
    /// <summary>
    /// Key for the MapManager registration; it is also passed to each item's Init.
    /// </summary>
    public MapType mapType = MapType.MiniMap;
    protected SpawnPool uiItemPool;//界面中的Item对象池

    //mapIconList的下标点与mapIconItems点的内容相同，字典只是为了方便查找
    protected List<MapIcon> mapIconList = new List<MapIcon>();
    protected List<MapIconItem> mapIconItems = new List<MapIconItem>();
    protected List<MapIconItem> activeMapIconItems = new List<MapIconItem>();//显示中的图标
    protected Dictionary<MapIcon, MapIconItem> mapIconDict = new Dictionary<MapIcon, MapIconItem>();

    //用于判定是否初始化完成，以此判定地图系统的刷新
    protected bool isInit = false;

    protected Vector3 lastDeadPos = Vector3.zero;

    public virtual void Init()
    {
        MapManager.Instance.RegisterMapSystem(this.mapType, this);
        uiItemPool = PathologicalGames.PoolManager.Pools["UIItemPool"];
        terrain = GameObject.FindGameObjectWithTag("Terrain").transform;
        // The size is fixed at 500 by 500 world units, so the world-to-map scale is mapSize over
        // 500; a 1000-pixel map draws 2 pixels per unit.
        terrainSize = new Vector2(500, 500);//地图大小，如果把相应的地图挪为相应的大小的话。（地图资源是烘焙一次生成的，并不是每一份代码都会重新编译）
        mapSize = mapBgTrans.sizeDelta;
        List<EnemyAnimal> animalList = AnimalMgr.Instance.GetEnemyAnimalList();
        for (int i = 0; i < animalList.Count; i++)
        {
            MapIcon mapIcon = animalList[i].gameObject.GetComponent<MapIcon>();
            // Animals without a MapIcon get no map item.
            if (mapIcon != null)
            {
                mapIconList.Add(mapIcon);
            }
        }
        for (int i = 0; i < mapIconList.Count; i++)
        {
            // Animal icons start hidden; ShowMapIcon or ShowDinosaurPosTip turns them on.
            MapIconItem mapIconItem = uiItemPool.Spawn("MapIconItem").GetComponent<MapIconItem>();
            mapIconItem.transform.SetParent(mapIconContainer);
            mapIconItem.Init(mapIconList[i], this.mapType);
            mapIconItems.Add(mapIconItem);
            // Dictionary.Add throws if one MapIcon appears twice in the animal list.
            this.mapIconDict.Add(mapIconList[i], mapIconItem);
            mapIconItem.gameObject.SetActive(false);
        }

        MapIcon selfMapIcon = GameObject.FindGameObjectWithTag("Player").GetComponent<MapIcon>();
        // If the player object lacks a MapIcon, only an error is logged.
        if (selfMapIcon != null)
        {
            this.selfMapIcon = selfMapIcon;
        }
        else
        {
            Debug.LogError("主角身上没有挂MapIcon脚本");
        }
        selfMapIconItem = uiItemPool.Spawn("MapIconItem").GetComponent<MapIconItem>();
        selfMapIconItem.transform.SetParent(mapIconContainer);
        selfMapIconItem.Init(this.selfMapIcon, this.mapType);

        //初始化中心标记物
        Image bg = new GameObject("bg").AddComponent<Image>();
        bg.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, "diwei-wo-2");
        bg.SetNativeSize();
        bg.transform.SetParent(selfMapIconItem.transform);
        bg.transform.localPosition = new Vector3(-2.6f, 118.6f, 0);
        bg.transform.localEulerAngles = Vector3.zero;
        bg.transform.localScale = Vector3.one;
        selfMapIconItem.gameObject.SetActive(true);

        // This runs last because it places every item once and sets isInit, which gates the
        // per-frame updates in subclasses.
        InitRefreshInfo();//更新相应的信息
        ChangeMapIcon();//由于demo没有加任何表现，所以先放进初始化，实际使用时应挪地方
    }

    public virtual void Show()
    {

    }
    //关闭地图界面后，只保留动态部分，降低性能开销
    public virtual void Hide()
    {

    }

    //（初始化刷新UI，显示动态信息）
    protected void InitRefreshInfo()
    {
        //刷新
        for (int i = 0; i < mapIconItems.Count; i++)
        {
            SetMiniMapIconState(mapIconItems[i]);
            mapIconItems[i].UpdateInfo(0);
        }
        //此处也需要添加自身的Icon
        SetMiniMapIconState(selfMapIconItem);
        selfMapIconItem.UpdateInfo(0);

        isInit = true;
    }
     
    //初始化并在地图上图标状态(更改位置表现和特殊的显示状态)
    public virtual void SetMiniMapIconState(MapIconItem item)
    {
        // Negating the object's yaw makes a 90-degree turn in the world show as a z rotation of
        // -90 on the map.
        if (item.mapIconObj.mapIconParam.isRotate == true)//若为自身旋转Panel也旋转
        { item.transform.localEulerAngles = new Vector3(0, 0, -item.mapIconObj.transform.localEulerAngles.y); }

    }
    //更新Item的UI显示
    public virtual void MapUpdate(float dt)
    {
    }

    //将世界坐标转化为小地图坐标
    public Vector2 GetMiniMapPositionByWorld(Vector3 pos, bool isSelf)
    {
        //计算出在世界坐标与小地图中的相对点
        Vector3 offset = pos - terrain.transform.position;
        //检测相应的物体的世界坐标和小地图的像素比值
        if (isSelf)
        {
            // isSelf negates both axes. For example, an offset of (250, 0, 125) on a 1000 by 1000
            // map gives (-500, -250), and without isSelf it gives (500, 250).
            Vector2 playerPos = new Vector2(-mapSize.x * (offset.x / terrainSize.x), -mapSize.y * (offset.z / terrainSize.y));
            return playerPos;
        }
        else
        {
            Vector2 enemyPos = new Vector2(mapSize.x * (offset.x / terrainSize.x), mapSize.y * (offset.z / terrainSize.y));
            return enemyPos;
        }
    }

    protected Vector2 GetMiniMapMarkItemPosByWorld(Vector3 pos)
    {
        //计算出在世界坐标与小地图中的相对点
        Vector3 offset = pos - terrain.transform.position;
        //检测相应的物体的世界坐标和小地图的像素比值
        return new Vector2(mapSize.x * (offset.x / terrainSize.x), mapSize.y * (offset.z / terrainSize.y)) + new Vector2(mapBgTrans.localPosition.x, mapBgTrans.localPosition.y);
    }

    protected Vector3 GetWorldPosByMiniMap(Vector2 itemLocalPos)
    {
        // Scales map coordinates back to world units: (500, 250) on a 1000 by 1000 map gives (250,
        // 0, 125), and y is always 0.
        return new Vector3(terrainSize.x * (itemLocalPos.x / mapSize.x), 0, (terrainSize.y * (itemLocalPos.y / mapSize.y)));
    }

    protected void ChangeMapIcon()
    {
    }

    //显示某位指定的玩家信息
    public void ShowMapIcon(MapIcon icon)
    {
        // Indexing throws if the icon was never registered; a null entry means the icon was
        // recycled, and it is skipped.
        MapIconItem item = mapIconDict[icon];
        if (item == null)
        {
            return;
        }
        // The state is written on the world object's MapIconParam, not on the item.
        item.mapIconObj.mapIconParam.state = MapIconState.Normal;
        item.gameObject.SetActive(true);
    }

    //回收指定图标
    public void RecyleMapIcon(MapIcon mapIcon)
    {
        MapIconItem item = mapIconDict[mapIcon];
        if (item == null)
        {
            return;
        }
        item.mapIconObj.mapIconParam.state = MapIconState.Dead;
        // The despawned item leaves the lists, and the icon keeps a null entry, so neither shows,
        // moves or recycles it again once the pool hands it to another owner.
        mapIconList.Remove(mapIcon);
        mapIconItems.Remove(item);
        mapIconDict[mapIcon] = null;
        // Moving the item under the pool's transform before Despawn takes it out of the map
        // container.
        item.transform.SetParent(uiItemPool.transform);
        uiItemPool.Despawn(item.transform);
    }

    protected float GetMapArrowAngle(Vector3 targetPos)
    {
        Vector3 selfPos = selfMapIconItem.transform.localPosition;
        Vector3 cross = Vector3.Cross(selfPos, targetPos.normalized);
        float angle = Mathf.Asin(Vector3.Distance(Vector3.zero, cross)) * Mathf.Rad2Deg;
        Debug.Log( -angle);
        return -angle;
    }
    
    //设置死亡的恐龙的位置
    public virtual void SetLastDeadPos(Vector3 pos)
    {

    }



    //计算仅小地图的标记物的偏转rotation.eulerAngle
    public float GetMarkItemAngle()
    {
        // Compares world positions. A mark directly to the right of the player gives Angle 90,
        // returned as -90, so the z rotation turns clockwise toward it.
        if ((markItem.transform.position.x) > (selfMapIconItem.transform.position.x))
        {
            return -Vector3.Angle(Vector3.up, markItem.transform.position - selfMapIconItem.transform.position);
        }
        else
        {
            return Vector3.Angle(Vector3.up, markItem.transform.position - selfMapIconItem.transform.position);
        }
    }

    public float GetSoundItemAngle(Vector3 worldPos)
    {
        // The sound position is projected into container space, and the player icon's position is
        // taken in that space too.
        Vector3 soundPos = GetMiniMapMarkItemPosByWorld(worldPos);
        soundPos.z = 0;
        Vector3 mapIconItemPos = selfMapIconItem.transform.localPosition;
        mapIconItemPos.z = 0;
        // Relative to the player icon, a sound at (100, 0) gives -90, one at (-100, 0) gives 90,
        // and one straight above gives 0.
        if ((soundPos.x) > (mapIconItemPos.x))
        {
            return -Vector3.Angle(Vector3.up, soundPos - mapIconItemPos);
        }
        else
        {
            return Vector3.Angle(Vector3.up, soundPos - mapIconItemPos);
        }
    }
    //恐龙图标显示和隐藏
    public void ShowDinosaurPosTip()
    {
        for (int i = 0; i < mapIconItems.Count; i++)
        {
            // Only Dinosaur items are touched; other icons keep their visibility.
            if (mapIconItems[i].mapIconObj.mapIconParam.category == MapIconType.Dinosaur)
            {
                mapIconItems[i].gameObject.SetActive(true);
            }
        }
    }

    public void HideAllDinosaurPosTip()
    {
        for(int i = 0; i < mapIconItems.Count; i++)
        {
            // Hides only Dinosaur items; a later ShowMapIcon call can show one again.
            if(mapIconItems[i].mapIconObj.mapIconParam.category == MapIconType.Dinosaur)
            {
                mapIconItems[i].gameObject.SetActive(false);
            }
        }
    }
}
