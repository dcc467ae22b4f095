/*
 * Holds a registry of guide info by id and provides public step methods that start guides or act
 * in place of player clicks. The first-time check methods read persisted flags in PlayerData's
 * guideInfo and start a guide by id through GuidePanel. The completion methods set those flags so
 * the checks stop firing. Most step methods log an event through the SDK utility with the current
 * guideId, then call the same panel method a click would. The weapon panel check also needs
 * firstEnterGame, which BattleGuideOver sets, so the battle guide has to be done first.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// 教程事件类
/// </summary>
public class GuideEvent : MonoSingletonBase<GuideEvent>
{
    /// <summary>
    /// 教程的字典集合
    /// </summary>
    private Dictionary<int, GuideInfo> guideInfoDict = new Dictionary<int, GuideInfo>();

    public override void Init()
    {
        gameObject.name = "GuideEvent";
    }

    /// <summary>
    /// 添加item的guideinfo到字典中
    /// </summary>
    /// <param name="id">物体的引导id值</param>
    /// <param name="guideInfo">物体身上的引导信息</param>
    /// <param name="trans">引导的物体，方便找bug</param>
    public void AddGuideInfoDict(int id,GuideInfo guideInfo,Transform trans)
    {
        // A duplicate id keeps the first registered info and logs the object's name and its
        // parent's name.
        if(guideInfoDict.ContainsKey(id))
        {
            Debug.LogError(StringUtils.Format("{0}的guideID-{1}重复,物体位于{2}", trans.name, id, trans.parent.name));
            return;
        }
        guideInfoDict.Add(id, guideInfo);
    }
    /// <summary>
    /// 获得引导信息
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GuideInfo GetGuideInfo(int id)
    {
        // Id 0 logs an error. A nonzero id that is missing returns silently. In both cases the
        // caller gets a new GuideInfo with a null second argument, never null itself.
        if (id != 0)
        {
            if (guideInfoDict.ContainsKey(id))
            {
                Debug.Log(StringUtils.Format("有这个教程 - {0}", id));
                return guideInfoDict[id];
            }
        }
        else
        {
            Debug.LogError(StringUtils.Format("没有这个教程 - {0}", id));
        }

        return new GuideInfo(id, null);
    }
    /// <summary>
    /// 是否有该消息（目前暂定）
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public bool IsHaveGuideInfo(int id)
    {
        return guideInfoDict.ContainsKey(id);
    }

    /// <summary>
    /// 第一次进入UI界面检验
    /// </summary>
    public void FirstEnterUISceneCheck()
    {
        //如果玩家是第一次进入游戏
        if(!PlayerData.Instance.playerData.guideInfo.firstEnterGame)
        {
            // The UI scene guide starts at id 101 only until BattleGuideOver sets firstEnterGame.
            GuidePanel.Instance.ShowGuideById(101);
        }
    }
    /// <summary>
    /// 第一次进入枪械界面
    /// </summary>
    public void FirstEnterWeaponPanelCheck()
    {
        //如果玩家是第一次进入枪械界面和第一次进入游戏
        if (PlayerData.Instance.playerData.guideInfo.firstEnterGame&&!PlayerData.Instance.playerData.guideInfo.firstEnterWeaponPanel)
        {
            // Requires firstEnterGame to be true and the weapon panel flag still false;
            // BuyTheHandGun sets that flag.
            GuidePanel.Instance.ShowGuideById(201);
        }
    }
    /// <summary>
    /// 第一次进入游戏场景完成
    /// </summary>
    public void FirstEnterGameSceneCheck()
    {
        //如果玩家是第一次进入游戏
        if (!PlayerData.Instance.playerData.guideInfo.firstEnterGame)
        {
            // Uses the same firstEnterGame flag as the UI check, so both stop once the battle
            // guide completes.
            GuidePanel.Instance.ShowGuideById(105);
        }
    }
    /// <summary>
    /// 第一次进入猎人界面
    /// </summary>
    public void FirstEnterHunterPanelCheck()
    {
        //如果玩家是第一次进入猎人界面
        if (!PlayerData.Instance.playerData.guideInfo.firstEnterHunterPanel)
        {
            // Cleared by HunterPanelGuideOver.
            GuidePanel.Instance.ShowGuideById(301);
        }
    }
    /// <summary>
    /// 第一次进入悬赏界面
    /// </summary>
    public void FirstRewardMissionCheck()
    {
        // Starts only at player level 3 or above; MissionGuideOver clears it.
        if(PlayerData.Instance.PlayerLevel>=3&&!PlayerData.Instance.playerData.guideInfo.firstEnterRewardMissionPanel)
        {
            GuidePanel.Instance.ShowGuideById(401);
        }
    }
    /// <summary>
    /// 第一次追踪引导检查
    /// </summary>
    public void FirstTraceGuideCheck()
    {
        if(!PlayerData.Instance.playerData.guideInfo.firstShowTraceGuide)
        {
            UIManager.Instance.ShowPanel(PanelType.DinosaurTraceGuidePanel);
            // The flag is set as soon as the panel is shown, so it appears once even if closed at
            // once.
            PlayerData.Instance.playerData.guideInfo.firstShowTraceGuide = true;

            LorbetraSdkUtil.GetInstance().LogEvent("Complete_PopupGuide", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        }
    }
    /// <summary>
    /// 第一次奖杯引导检查
    /// </summary>
    public void FirstTrophyGuideCheck()
    {
        if (!PlayerData.Instance.playerData.guideInfo.firstShowTrophyGuide)
        {
            UIManager.Instance.ShowPanel(PanelType.DinosaurTrophyGuidePanel);
            // Same show-once rule as the trace guide.
            PlayerData.Instance.playerData.guideInfo.firstShowTrophyGuide = true;
            LorbetraSdkUtil.GetInstance().LogEvent("Complete_PopupGuide", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        }
    }
    /// <summary>
    /// 跳转到选关界面点击
    /// </summary>
    public void EnterSelectLevelPanel()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_Select", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() }});
        MainUIPanel.Instance.SelectLevelBtnClick();
    }
    /// <summary>
    /// 跳转到101关界面点击
    /// </summary>
    public void EnterLevel1By1()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_101", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        // Clicks the first level item, so levelItems must already be filled.
        SelectLevelPanel.Instance.levelItems[0].OnItemClick();
    }

    /// <summary>
    /// 开始游戏按钮点击
    /// </summary>
    public void StartGameBtnClick()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_101Enter", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        LevelInfoPanel.Instance.StartBtnClick();
    }

    /// <summary>
    /// 进入游戏后展开操作指引
    /// </summary>
    public void ShowGameSceneGuide()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_Operating_Open", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        //设置背景图
        UIBackGroundController.Instance.SetBackGround("bg-hei-80Percent");
        UIBackGroundController.Instance.SetBgImageState(true);
        GameUIPanel.Instance.SetGuideState(true);
        // Pauses the game; HideGameSceneGuide resumes it, so the two must be called as a pair.
        GameMgr.Instance.GamePause();
    }
    /// <summary>
    /// 教程隐藏
    /// </summary>
    public void HideGameSceneGuide()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_Operating_Clsoe", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        GameUIPanel.Instance.SetGuideState(false);
        UIBackGroundController.Instance.SetBgImageState(false);
        // Undoes ShowGameSceneGuide in reverse order: guide state, background, then pause.
        GameMgr.Instance.GameResume();
    }
    /// <summary>
    /// 战斗教学完成
    /// </summary>
    public void BattleGuideOver()
    {
        //如果玩家是第一次进入游戏
        if (!PlayerData.Instance.playerData.guideInfo.firstEnterGame)
        {
            // Logs completion only once, because the flag blocks later calls.
            PlayerData.Instance.playerData.guideInfo.firstEnterGame = true;
            LorbetraSdkUtil.GetInstance().LogEvent("Complete_GuideMission", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        }
    }

    /// <summary>
    /// 武器按钮点击
    /// </summary>
    public void WeaponPanelBtnClick()
    {
        MainUIPanel.Instance.WeaponBtnClick();
    }
    /// <summary>
    /// 切换到手枪的页面
    /// </summary>
    public void ChangeToHandGunPage()
    {
        WeaponPanel.Instance.ChangeTab((int)GunType.Handgun);
    }
    /// <summary>
    /// 点击第一把手枪
    /// </summary>
    public void SelectFirstHandGun()
    {
        // Fetches the gun item with id 31; if that item is missing, the next line throws.
        GunItem item = WeaponPanel.Instance.GetGunItem(31);
        item.OnItemClick();
    }
    /// <summary>
    /// 点击购买第一把枪
    /// </summary>
    public void BuyTheHandGun()
    {
        WeaponPanel.Instance.BuyBtnClick();
        // Sets the flag right after the buy click, without checking whether the purchase went
        // through.
        PlayerData.Instance.playerData.guideInfo.firstEnterWeaponPanel = true;
        LorbetraSdkUtil.GetInstance().LogEvent("Complete_GuideMission", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
    }
    /// <summary>
    /// 点击装备按钮
    /// </summary>
    public void EquipTheHandGun()
    {
        WeaponPanel.Instance.EquipClick();
    }
    /// <summary>
    /// 手动派第一把枪到第二容器中
    /// </summary>
    public void EquipTheHandGunTo2Container()
    {
        // Index 1 is the second equip slot.
        EquipWeaponPanel.Instance.equipGunItems[1].OnItemClick();
    }
    /// <summary>
    /// 隐藏面板
    /// </summary>
    public void HidePanel()
    {
        UIManager.Instance.HidePanel();
    }
    /// <summary>
    /// 猎人界面的教学结束
    /// </summary>
    public void HunterPanelGuideOver()
    {
        // Clears the hunter panel check permanently.
        PlayerData.Instance.playerData.guideInfo.firstEnterHunterPanel = true;
        LorbetraSdkUtil.GetInstance().LogEvent("Complete_Mission", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
    }

    /// <summary>
    /// 进入悬赏任务界面
    /// </summary>
    public void EnterRewardMissionPanel()
    {
        MainUIPanel.Instance.MissionBtnClick();
    }
    /// <summary>
    /// 悬赏任务
    /// </summary>
    public void MissionGuideOver()
    {
        // Clears the reward mission check permanently.
        PlayerData.Instance.playerData.guideInfo.firstEnterRewardMissionPanel = true;
        LorbetraSdkUtil.GetInstance().LogEvent("Complete_Mission", new Dictionary<string, string>() { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
    }
}
