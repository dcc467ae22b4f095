/*
 * Persistent scene coordinator. Init keeps the screen awake, survives scene loads, initializes
 * platform settings and opens the UI scene. UIScene loads at once; any other name is parsed into
 * SceneType and loaded asynchronously behind a fade and the loading panel. The coroutine holds
 * activation, drives loadGameSceneProgress to 100, then activates the scene under a fade. The
 * class also seeds first-run player data and saves player and setting data when the app quits or
 * is paused.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PublicSceneObj : MonoSingletonBase<PublicSceneObj>
{
    /// <summary>
    /// 当前场景类型
    /// </summary>
    public SceneType CurScene;
    
    public PanelType FirstShowPanel;

    /// <summary>
    /// 返回要打开的界面
    /// </summary>
    public PanelType ReturnShowPanel = PanelType.None;

    /// <summary>
    /// 读条进度
    /// </summary>
    public int loadGameSceneProgress;
    
    /// <summary>
    /// 异步加载的处理状态
    /// </summary>
    public AsyncOperation loadGameSceneAsync;

    /// <summary>
    /// 关卡返回类型
    /// </summary>
	public int levelOldPageID;

    public override void Init()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        gameObject.name = "PublicSceneObj";
        DontDestroyOnLoad(gameObject);
        PlatformSetting.Instance.Init();

        LoadScene(SceneType.UIScene);
    }

    public void LoadScene(string sceneName)
    {
        SettingData.Instance.ChangeScene();
        if (sceneName == "UIScene")
        {
            CurScene = SceneType.UIScene;
            SceneManager.LoadScene(sceneName);
        }
        else
        {
            // Enum.Parse throws if the name is not a SceneType member, so no load starts then.
            CurScene = (SceneType)System.Enum.Parse(typeof(SceneType), sceneName);
            LoadGameScene(sceneName);
        }
    }

    public void LoadScene(SceneType sceneType)
    {
        // CurScene is set here and again by the string overload.
        CurScene = sceneType;
        LoadScene(sceneType.ToString());
    }

    /// <summary>
    /// 重新开始
    /// </summary>
    public void RestartGame()
    {
        // Resets kill counts for the current level's targets so the restarted level starts from
        // zero.
        for (int i = 0; i < PlayerData.Instance.playerData.levelMissionInfo.targetAnimalParams.Count; i++)
            PlayerData.Instance.playerData.levelMissionInfo.targetAnimalParams[i].curKillAnimalCount = 0;

        string sceneName = SceneManager.GetActiveScene().name;
        // Restart reuses the loading coroutine but skips the opening fade-out.
        LoadingPanel.Instance.StartLoadGameSceneProgress();
        StartCoroutine(IELoadGameScene(sceneName));
    }

    /// <summary>
    /// 加载游戏场景 进度条
    /// </summary>
    /// <param name="sceneName"></param>
    void LoadGameScene(string sceneName)
    {
        Debug.Log("游戏场景开始加载");
        LoadingPanel.Instance.StartLoadGameSceneProgress();

        FadeUICamera.Instance.FadeOut(0.5f);// 淡出
        StartCoroutine(IELoadGameScene(sceneName));
    }

    IEnumerator IELoadGameScene(string sceneName)
    {
        int toProgress = 0;
        loadGameSceneProgress = 0;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        loadGameSceneAsync = SceneManager.LoadSceneAsync(sceneName);
        // With activation held, Unity stops progress at 0.9, which is why the loop below ends
        // there.
        loadGameSceneAsync.allowSceneActivation = false;
        while (loadGameSceneAsync.progress < 0.9f)
        {
            toProgress = (int)(loadGameSceneAsync.progress * 100);
            // Moves the displayed value up to the real percentage within one frame; progress 0.45
            // gives 45.
            while (loadGameSceneProgress < toProgress)
            {
                loadGameSceneProgress += 1;
            }
            yield return wait;
        }

        toProgress = 100;
        // Fills the rest in steps of 2 per frame, so a start at 89 passes 91 through 99 and ends
        // at 101.
        while (loadGameSceneProgress < toProgress)
        {
            loadGameSceneProgress += 2;
            yield return wait;
        }

        // Activation, closing the loading panel and fading back happen only after the fade-in
        // completes.
        FadeUICamera.Instance.FadeIn(0.3f, () =>// 渐显
        {
            loadGameSceneAsync.allowSceneActivation = true;
            LoadingPanel.Instance.EndLoadGameScene();
            FadeUICamera.Instance.FadeOut(0.3f);// 渐隐
        });
    }

    /// <summary>
    /// 玩家数据初始化
    /// </summary>
    public void PlayerDataInit()
    {
        // Grants level 101 and gun 11. It then adds a WeaponParam for each gun ID not yet in
        // allGunList, so repeat calls add no duplicates; a non-numeric ID makes int.Parse throw.
        PlayerData.Instance.UnlockLevel(101);
        PlayerData.Instance.BuyGun(11);

        var idList = GunData.Instance.GetIDList();
        for (int i = 0; i < idList.Count; i++)
        {
            var param = new WeaponParam(int.Parse(idList[i]));
            bool canAdd = true;
            for (int j = 0; j < PlayerData.Instance.playerData.WeaponInfo.allGunList.Count; j++)
            {
                if (PlayerData.Instance.playerData.WeaponInfo.allGunList[j].gunID == param.gunID)
                {
                    canAdd = false;
                    break;
                }
            }
            if (canAdd)
                PlayerData.Instance.playerData.WeaponInfo.allGunList.Add(param);
        }
    }

    /// <summary>
    /// APP退出 存档
    /// </summary>
    private void OnApplicationQuit()
    {
        PlayerData.Instance.SaveData();
        SettingData.Instance.SaveData();
    }

    /// <summary>
    /// 游戏Home桌面 存档
    /// </summary>
    /// <param name="pauseStatus"></param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // Saves only when the app goes to the background, not when it resumes.
        if (pauseStatus)
        {
            PlayerData.Instance.SaveData();
            SettingData.Instance.SaveData();
        }
    }
}
