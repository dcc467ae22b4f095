using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 启动：做首个场景做的事。建读条并开始游戏（PublicSceneObj.Init加载UIScene）；
/// 每个场景加载后建出代码在场景里按名字或标签找的对象，再启动这个场景的管理器。
/// </summary>
public class GameStart : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        SceneManager.sceneLoaded += OnSceneLoaded;
        Instantiate(Resources.Load<GameObject>("UI/LoadingPanel")).GetComponent<LoadingPanel>().Init();
        MonoSingletonBase<PublicSceneObj>.Instance.PlayerDataInit();
        MonoSingletonBase<PublicSceneObj>.Instance.Init();
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // 上个场景的界面订阅的存档事件随场景销毁，清掉，由新场景的界面重新订阅
        SingletonBase<PlayerData>.Instance.ClearAction();
        Transform cameras = new GameObject("Camera").transform;
        NewChild(cameras, "UICamera", "UICamera").AddComponent<Camera>();
        NewChild(cameras, "UIModelCamera", "Untagged").AddComponent<Camera>();
        Transform canvas = new GameObject("UICanvas").transform;
        foreach (PanelLayerType layerType in System.Enum.GetValues(typeof(PanelLayerType)))
        {
            NewChild(canvas, layerType.ToString(), "Untagged");
        }
        NewChild(NewChild(canvas, "UIModel", "Untagged").transform, "ModelContainer", "Untagged");
        MonoSingletonBase<UIPSPool>.Instance.Init();

        if (scene.name == "UIScene")
        {
            MonoSingletonBase<AtlasManager>.Instance.Init();
            MonoSingletonBase<ResourcesManager>.Instance.Init();
            AudioManager.Instance.Init();
            MonoSingletonBase<PopUpManager>.Instance.Init();
            MonoSingletonBase<UIManager>.Instance.Init();
            LoadingPanel.Instance.StartLoadUISceneProgress();
            return;
        }

        // 地面：动物和玩家站在它的顶面（y=0）上
        GameObject terrain = new GameObject("Terrain");
        terrain.tag = "Terrain";
        terrain.AddComponent<Terrain>();
        BoxCollider ground = terrain.AddComponent<BoxCollider>();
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
        player.AddComponent<FPSController>().cameraTrans = cameraController.transform;
        player.AddComponent<GunHanddle>();

        // 预制体里设好的：大地图的类型，恐龙的地图图标类别和模型上的受击部位
        Resources.Load<GameObject>("UI/Panel/GameUIPanel").GetComponent<GameUIPanel>().bigMapSystem.mapType = MapType.BigMap;
        foreach (string id in SingletonBase<EnemyAnimalData>.Instance.GetIDList())
        {
            PrepareAnimalPrefab(Resources.Load<GameObject>(SingletonBase<EnemyAnimalData>.Instance.GetPrefabName(id)));
        }

        new GameObject("GamePSPool").AddComponent<GamePSPool>();
        new GameObject("GameMgr").AddComponent<GameMgr>();
    }

    //受击部位：模型上的碰撞体（模型坐标，脚下为原点，头朝+z），心脏和大脑在身体和头里面
    private static readonly string[] hitPartNames = { "Hit_Body", "Hit_Leg", "Hit_Neck", "Hit_Head", "Hit_Tail", "Hit_Heart", "Hit_Brain" };
    private static readonly Vector3[] hitPartBoxes =
    {
        new Vector3(0f, 1.1f, 0f), new Vector3(1f, 0.8f, 2f),
        new Vector3(0f, 0.35f, 0f), new Vector3(0.8f, 0.7f, 1.6f),
        new Vector3(0f, 1.5f, 1.3f), new Vector3(0.4f, 0.4f, 0.6f),
        new Vector3(0f, 1.7f, 1.85f), new Vector3(0.5f, 0.5f, 0.5f),
        new Vector3(0f, 1.1f, -1.75f), new Vector3(0.4f, 0.4f, 1.5f),
        new Vector3(0f, 1.2f, 0.6f), new Vector3(0.3f, 0.3f, 0.3f),
        new Vector3(0f, 1.75f, 1.85f), new Vector3(0.15f, 0.15f, 0.15f),
    };

    /// <summary>
    /// 恐龙模型的动画控制器：攻击和动作片段，片段里的动画事件由AnimatorEventMgr接收（动作按ActionBlend：0受伤 1动作 2吼叫）
    /// </summary>
    private static RuntimeAnimatorController DinosaurController()
    {
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        controller.animationClips = new AnimationClip[]
        {
            Clip("Attack", "AttackTrigger", null, 0f, 1f, "AttackStart", 0f, "Attack", 0.3f, "AttackEnd", 1f),
            Clip("Hurt", "ActionTrigger", "ActionBlend", 0f, 1f, "HurtEnd", 1f),
            Clip("Motion", "ActionTrigger", "ActionBlend", 1f, 2f, "MotionEnd", 2f),
            Clip("Yell", "ActionTrigger", "ActionBlend", 2f, 2f, "YellEnd", 2f),
        };
        return controller;
    }

    private static AnimationClip Clip(string name, string trigger, string blendParameter, float blendValue, float length, params object[] events)
    {
        AnimationClip clip = new AnimationClip { name = name, trigger = trigger, blendParameter = blendParameter, blendValue = blendValue, length = length };
        clip.events = new AnimationEvent[events.Length / 2];
        for (int i = 0; i < clip.events.Length; i++)
        {
            clip.events[i] = new AnimationEvent { functionName = (string)events[i * 2], time = (float)events[i * 2 + 1] };
        }
        return clip;
    }

    private static void PrepareAnimalPrefab(GameObject prefab)
    {
        EnemyAnimal animal = prefab.GetComponent<EnemyAnimal>();
        if (animal.GetComponentsInChildren<AS_BulletHiter>(true).Length > 0)
        {
            return;
        }
        animal.GetComponent<MapIcon>().mapIconParam.category = MapIconType.Dinosaur;
        animal.animMgr.GetComponent<Animator>().runtimeAnimatorController = DinosaurController();
        for (int i = 0; i < hitPartNames.Length; i++)
        {
            GameObject part = new GameObject(hitPartNames[i]);
            part.transform.SetParent(animal.animMgr.transform);
            BoxCollider box = part.AddComponent<BoxCollider>();
            box.center = hitPartBoxes[i * 2];
            box.size = hitPartBoxes[i * 2 + 1];
            AS_BulletHiter hiter = (AS_BulletHiter)part.AddComponent(System.Type.GetType(hitPartNames[i]));
            hiter.m_Animal = animal;
        }
    }

    private static GameObject NewChild(Transform parent, string name, string tag)
    {
        GameObject child = EngineHost.CreatePlaceholder(name);
        child.tag = tag;
        child.transform.SetParent(parent);
        return child;
    }
}
