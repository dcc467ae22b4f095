/*
 * Drives the full-screen map on top of the shared map base. Init runs the base setup, which
 * registers the system and builds the icons, then loads this scene's map sprites. Each frame,
 * MapUpdate moves every active icon, the mark and the player's own icon. Dragging pans the
 * background within bounds that grow with the zoom. A tap without a drag places a mark, and its
 * world position is stored here and in GameData. The zoom buttons and the slider share
 * curMapScale, kept between 1 and 2, and the slider shows curMapScale minus 1.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class BigMapSystem : MapSystemBase, IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    /// <summary>
    /// Only the first system to run Init claims this; later instances leave it as it is.
    /// </summary>
    public static BigMapSystem Instance = null;
    private Vector3 lastMousePos = Vector3.zero;

    /// <summary>
    /// World position of the last placed mark; MapUpdate projects it again each frame so the mark
    /// follows changes in map size.
    /// </summary>
    private Vector3 lastMarkPos = Vector3.zero;
    private Vector3 lastMarkSize = Vector3.zero;
    private float dragCheckTime = 0.2f;

    private bool isOneTouch = false;
    private bool isDrag = false;//是否拖拽中

    private Vector2 firstTouch = Vector3.zero;
    private Vector2 secondTouch = Vector3.zero;
    private float lastDistance = 0f;
    private float twoTouchDistance = 0f;
    private bool isTwoTouch = false;

    //边界值
    private float minX;
    private float maxX;
    private float minY;
    private float maxY;

    private Vector2 oriMapSize;//地图原始大小
    private Vector2 oriMapBgSize;//地图原始背景大小
    private Vector2 oriMapPos;//地图原始位置

    //缩放
    public Slider scaleSlider;
    public Transform gameUIPanel;
    public Image mapBG;
    public Image map;
    private Vector2 scalePivot = new Vector2(0.5f, 0.5f);
    /// <summary>
    /// Zoom factor in [1, 2]. On each axis the pan limit is half the original background size times
    /// (curMapScale - 1), so at scale 1 the map cannot move at all.
    /// </summary>
    private float curMapScale = 1f;

    public override void Init()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // The original sizes and position are read after base setup; oriMapBgSize is the one the
        // pan limits use.
        base.Init();
        oriMapSize = mapBgTrans.sizeDelta;
        oriMapBgSize = mapBG.rectTransform.sizeDelta;
        oriMapPos = mapBgTrans.localPosition;
        //加载关卡图片
        string nowScene = SceneManager.GetActiveScene().name;
        // Both sprites are looked up by the active scene name, so each level needs matching
        // entries in the big UI atlas.
        mapBG.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, StringUtils.Format("ditu-{0}-miniMapdi", nowScene));
        map.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, StringUtils.Format("ditu-{0}", nowScene));
    }

    public override void MapUpdate(float dt)
    {
        #region 持续更新迷你地图上的物体图标（isInit仅用作单次初始化，isInit只会是true）
        // isInit is set only at the end of InitRefreshInfo, so tracked icons and the mark wait for
        // setup, while the player icon below is updated on every call.
        if (isInit == true)
        {
            // Refreshing mapSize keeps GetMiniMapPositionByWorld in step with any change in the
            // background's size.
            mapSize = mapBgTrans.sizeDelta;//实时更新大小
            for (int i = 0; i < mapIconItems.Count; i++)
            {
                if (mapIconItems[i].gameObject.activeSelf)
                {
                    SetMiniMapIconState(mapIconItems[i]);//更新该Item进地图图标中的表现位置
                    mapIconItems[i].UpdateInfo(dt);
                }
            }
            //若玩家做了标记点，则实时更新标记点在地图上的位置
            if (markItem.gameObject.activeSelf)
            {
                // With isSelf false the mapping is not mirrored: the offset from the terrain
                // origin is scaled by mapSize over terrainSize.
                Vector3 pos = GetMiniMapPositionByWorld(lastMarkPos, false);
                markItem.transform.localPosition = pos;

            }
        }
        #endregion
        SetMiniMapIconState(selfMapIconItem);//更改自身的图标
        selfMapIconItem.UpdateInfo(dt);//更新自身的图标的模块信息
    }

    #region 公共方法 
    //初始化并在地图上图标状态(更改位置表现和特殊的显示状态)
    public override void SetMiniMapIconState(MapIconItem item)
    {
        // The icon is placed from its object's world position first; the base call then only
        // rotates it when the icon is set to rotate.
        item.transform.localPosition = GetMiniMapPositionByWorld(item.mapIconObj.transform.position, false);
        //判断baseClass中的类型是何种类型的状态，进而再触发改变啥样的状态
        base.SetMiniMapIconState(item);
    }

    //由BigMapSystem来实现，因为只有在初始化代码执行后才会有这个函数。所以把这函数放进Panel中。
    public override void SetLastDeadPos(Vector3 pos)
    {
        base.SetLastDeadPos(pos);//实现MiniMap的设置死亡位置
    }

    //生成恐龙尸体的地图上Item
    public void CreateMapDinosaurDeadItem(MapIcon mapIcon)
    {
        // The icon goes into all three collections, so MapUpdate moves it and RecyleMapIcon can
        // later find and release it; Dictionary.Add throws if the same MapIcon is added twice.
        MapIconItem mapIconItem = uiItemPool.Spawn("MapIconItem").GetComponent<MapIconItem>();
        mapIconItem.transform.SetParent(mapIconContainer);
        mapIconList.Add(mapIcon);
        mapIconItems.Add(mapIconItem);
        mapIconDict.Add(mapIcon, mapIconItem);
        mapIconItem.Init(mapIcon, MapType.BigMap);
    }
    #endregion

    #region UI交互事件
    #region 接口
    //IBeginDragHandler
    //开始拖拽
    public void OnBeginDrag(PointerEventData eventData)
    {
        // Reads Input.mousePosition rather than the event data; each OnDrag then moves the map by
        // the screen delta since the previous call.
        lastMousePos = Input.mousePosition;
        isDrag = true;
    }
    //IDragHandler
    //拖拽到一半
    public void OnDrag(PointerEventData eventData)
    {
        Vector3 dir = Input.mousePosition - lastMousePos;
        // The screen delta is added unscaled and then clamped; for example, an original width of
        // 1000 at scale 1.5 allows x from -250 to 250.
        mapBG.transform.localPosition += dir;//移动变换 
                                                  //设置相应的边界限制
        mapBG.transform.localPosition = new Vector3(Mathf.Clamp(mapBG.transform.localPosition.x, -(oriMapBgSize.x / 2) * (curMapScale - 1), (oriMapBgSize.x / 2) * (curMapScale - 1)),
                                                            Mathf.Clamp(mapBG.transform.localPosition.y, -(oriMapBgSize.y / 2) * (curMapScale - 1), (oriMapBgSize.y / 2) * (curMapScale - 1)));
        // Resetting the reference point makes the next delta count from this call rather than from
        // the start of the drag.
        lastMousePos = Input.mousePosition;//更新位置
    }
    //IEndDragHandler
    //拖拽结束
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
    }
    //IPointerUpHandler
    //IPointerDownHandler
    //当指针抬起但未拖拽时
    public void OnPointerUp(PointerEventData eventData)
    {
        // A release that ends a drag is ignored, so panning never moves the mark.
        if (!isDrag)
        {
            Debug.Log("抬起" + eventData.pressPosition);
            //设置标记点的位置
            markItem.transform.SetParent(gameUIPanel);
            markItem.rectTransform().anchoredPosition = eventData.pressPosition;
            markItem.transform.SetParent(mapIconContainer);
            // Converts back to world space with the inverse of the unmirrored mapping; y is left
            // at 0.
            Vector3 worldPos = GetWorldPosByMiniMap(markItem.rectTransform().anchoredPosition);
            lastMarkPos = worldPos;
            GameData.Instance.markWorldPos = worldPos;
            markItem.gameObject.SetActive(true);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
    }
    #endregion
    //放大地图的按钮被点击
    public void EnlargeMapClick()
    {
        curMapScale += 0.1f;
        // Clamping comes after the step, so at 2.0 a further click stays at 2.0.
        curMapScale = Mathf.Clamp(curMapScale, 1f, 2f);
        mapBG.transform.localScale = new Vector3(curMapScale, curMapScale, 1);
        mapBG.transform.localPosition = new Vector3(Mathf.Clamp(mapBG.transform.localPosition.x, -(oriMapBgSize.x / 2) * (curMapScale - 1), (oriMapBgSize.x / 2) * (curMapScale - 1)),
                                                            Mathf.Clamp(mapBG.transform.localPosition.y, -(oriMapBgSize.y / 2) * (curMapScale - 1), (oriMapBgSize.y / 2) * (curMapScale - 1)));
        float value = curMapScale - 1;
        // The slider holds the scale minus 1, so a scale of 1.3 shows 0.3.
        scaleSlider.value = value;
    }

    //缩小地图的按钮被点击
    public void ShrinkMapClick()
    {
        curMapScale -= 0.1f;
        curMapScale = Mathf.Clamp(curMapScale, 1f, 2f);
        mapBG.transform.localScale = new Vector3(curMapScale, curMapScale, 1f);
        // Shrinking narrows the pan bound, so a panned map is pulled back inside it; at scale 1 it
        // returns to x 0 and y 0.
        mapBG.transform.localPosition = new Vector3(Mathf.Clamp(mapBG.transform.localPosition.x, -(oriMapBgSize.x / 2) * (curMapScale - 1), (oriMapBgSize.x / 2) * (curMapScale - 1)),
                                                            Mathf.Clamp(mapBG.transform.localPosition.y, -(oriMapBgSize.y / 2) * (curMapScale - 1), (oriMapBgSize.y / 2) * (curMapScale - 1)));
        float value = curMapScale - 1;
        scaleSlider.value = value;
    }

    /// <summary>
    /// The scale is read from the slider itself: a value of 0.5 gives scale 1.5, which is then
    /// clamped to [1, 2].
    /// </summary>
    public void ChangeSliderValue(int value)
    {
        float curvalue = scaleSlider.value;
        curMapScale = curvalue + 1;
        curMapScale = Mathf.Clamp(curMapScale, 1f, 2f);
        mapBG.transform.localScale = new Vector3(curMapScale, curMapScale, 1);
        mapBG.transform.localPosition = new Vector3(Mathf.Clamp(mapBG.transform.localPosition.x, -(oriMapBgSize.x / 2) * (curMapScale - 1), (oriMapBgSize.x / 2) * (curMapScale - 1)),
                                                        Mathf.Clamp(mapBG.transform.localPosition.y, -(oriMapBgSize.y / 2) * (curMapScale - 1), (oriMapBgSize.y / 2) * (curMapScale - 1)));
    }
    #endregion
}
