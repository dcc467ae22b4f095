/*
 * Awake keeps this object across scene loads, wires the chapter toggles on the SelectLevelPanel
 * prefab, creates the loading panel, initialises player data and starts PublicSceneObj. Each scene
 * load then clears PlayerData's actions, builds the camera and canvas layer objects and starts
 * UIPSPool. UIScene goes on to start the popup and UI managers and the loading progress. Any other
 * scene gets terrain, a light, a player rig, changes to the GameUIPanel and dinosaur prefabs, and
 * finally the effect pool and GameMgr.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 启动：做首个场景做的事。建读条并开始游戏（PublicSceneObj.Init加载UIScene）；
/// 每个场景加载后建出代码在场景里按名字或标签找的对象，再启动这个场景的管理器。
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // The subscription comes before PublicSceneObj.Init, which loads UIScene, so that first
        // load is handled too.
        SceneManager.sceneLoaded += OnSceneLoaded;
        // 预制体里连好的：选关界面的章节页签在一个组里（打开一个，其余关上），打开的页签让打开着的选关界面切到它的章节
        SelectLevelPanel selectLevelPanel = Resources.Load<GameObject>("UI/Panel/SelectLevelPanel").GetComponent<SelectLevelPanel>();
        ToggleGroup chapterGroup = selectLevelPanel.gameObject.AddComponent<ToggleGroup>();
        for (int i = 0; i < selectLevelPanel.toggles.Count; i++)
        {
            // A copy per iteration gives each listener its own chapter: toggle 0 maps to chapter
            // 1.
            int chapterID = i + 1;
            selectLevelPanel.toggles[i].group = chapterGroup;
            // The listener goes through SelectLevelPanel.Instance at the moment of the change, so
            // it acts on the open panel rather than the prefab.
            selectLevelPanel.toggles[i].onValueChanged.AddListener(isOn => { if (isOn) SelectLevelPanel.Instance.ChangeTab(chapterID); });
        }
        // The loading panel must exist before the UIScene load, because OnSceneLoaded calls
        // LoadingPanel.Instance.
        Instantiate(Resources.Load<GameObject>("UI/LoadingPanel")).GetComponent<LoadingPanel>().Init();
        PublicSceneObj.Instance.PlayerDataInit();
        PublicSceneObj.Instance.Init();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // 上个场景的界面订阅的存档事件随场景销毁，清掉，由新场景的界面重新订阅
        PlayerData.Instance.ClearAction();
        Transform cameras = new GameObject("Camera").transform;
        NewChild(cameras, "UICamera", "UICamera").AddComponent<Camera>();
        NewChild(cameras, "UIModelCamera", "Untagged").AddComponent<Camera>();
        Transform canvas = new GameObject("UICanvas").transform;
        // One layer object per PanelLayerType member, each named after its member.
        foreach (PanelLayerType layerType in System.Enum.GetValues(typeof(PanelLayerType)))
        {
            NewChild(canvas, layerType.ToString(), "Untagged");
        }
        NewChild(NewChild(canvas, "UIModel", "Untagged").transform, "ModelContainer", "Untagged");
        UIPSPool.Instance.Init();

        // UIScene stops here, so it gets no terrain, player or GameMgr.
        if (scene.name == "UIScene")
        {
            PopUpManager.Instance.Init();
            UIManager.Instance.Init();
            LoadingPanel.Instance.StartLoadUISceneProgress();
            return;
        }

        // 地面：动物和玩家站在它的顶面（y=0）上
        GameObject terrain = new GameObject("Terrain");
        terrain.tag = "Terrain";
        terrain.AddComponent<Terrain>();
        BoxCollider ground = terrain.AddComponent<BoxCollider>();
        // A 2000 × 10 × 2000 box centred at y -5 puts its top face at y 0, from -1000 to 1000 on x
        // and z. FPSMotor's downward ray lands on it.
        ground.size = new Vector3(2000f, 10f, 2000f);
        ground.center = new Vector3(0f, -5f, 0f);
        new GameObject("Directional Light").AddComponent<Light>();

        // 玩家：它的预制体里有这些组件，相机挂在CameraController上
        GameObject player = EngineHost.CreatePlaceholder("Player");
        player.tag = "Player";
        player.layer = 12;
        player.AddComponent<CapsuleCollider>().center = new Vector3(0f, 1f, 0f);
        player.AddComponent<MapIcon>().mapIconParam.isRotate = true;
        CameraController cameraController = NewChild(player.transform, "CameraRig", "Untagged").AddComponent<CameraController>();
        cameraController.transform.localPosition = new Vector3(0f, 1.7f, 0f);
        cameraController.FPSCamera.tag = "MainCamera";
        // cameraTrans is set right away, before FPSController.Init(pos, rot) uses it in
        // ApplyRotation.
        player.AddComponent<FPSController>().cameraTrans = cameraController.transform;
        player.AddComponent<GunHanddle>();

        // 预制体里设好的：大地图的类型，查看战利品按钮先隐藏（尸体在附近时才显示），恐龙的地图图标类别
        GameUIPanel gameUIPanel = Resources.Load<GameObject>("UI/Panel/GameUIPanel").GetComponent<GameUIPanel>();
        gameUIPanel.bigMapSystem.mapType = MapType.BigMap;
        // The prefab itself is changed, so every GameUIPanel made from it starts with the check
        // button hidden.
        gameUIPanel.checkTrophyBtn.gameObject.SetActive(false);
        foreach (string id in EnemyAnimalData.Instance.GetIDList())
        {
            Resources.Load<GameObject>(EnemyAnimalData.Instance.GetPrefabName(id)).GetComponent<MapIcon>().mapIconParam.category = MapIconType.Dinosaur;
        }

        new GameObject("GamePSPool").AddComponent<GamePSPool>();
        // GameMgr is added last, after the terrain, player and both pools already exist.
        new GameObject("GameMgr").AddComponent<GameMgr>();
    }

    private static GameObject NewChild(Transform parent, string name, string tag)
    {
        GameObject child = EngineHost.CreatePlaceholder(name);
        child.tag = tag;
        child.transform.SetParent(parent);
        return child;
    }
}
