/*
 * Shows the pre-level screen for one level: its name, mission text, rewards, target animals and
 * the equipped gun slots, plus a slide-out list for swapping guns. Init builds the slot items and
 * a hidden item for every gun once, and SetData fills the text for a chosen level and must run
 * before Show or ChangeTab. The slot and list views follow the equipped IDs held in PlayerData.
 * ChangeGunBtnClick opens or closes the list, SelectGunItem equips a gun into the slot that opened
 * it, and SelectGunItem then reruns SetData to refresh the panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;

public class LevelInfoPanel : BasePanel
{
    /// <summary>
    /// Set only by the first panel that runs Init, so later copies never replace it.
    /// </summary>
    public static LevelInfoPanel Instance;

    public TextMeshProUGUI title;
    public TextMeshProUGUI equipTitle;
    public TextMeshProUGUI missionDesc;
    public TextMeshProUGUI awardTitle;

    public TextMeshProUGUI coinText;
    public TextMeshProUGUI expText;
    public TextMeshProUGUI startBtnText;
    public TextMeshProUGUI targetAnimalTitle;
    public TextMeshProUGUI targetAnimalName;

    public Transform gunItemActiveContainer;

    public Transform allGunItemContainer;

    public Transform equipGunItemContainer;

    /// <summary>
    /// Equipped-slot views, one per entry of the equipped gun list. Index i holds slot number i +
    /// 1.
    /// </summary>
    private List<LevelInfoGunCTItem> gunCTItems = new List<LevelInfoGunCTItem>();

    /// <summary>
    /// One view per gun ID across all gun types, built once in Init and moved between the two
    /// containers when the list opens or closes.
    /// </summary>
    private List<LevelInfoGunItem> gunItems = new List<LevelInfoGunItem>();

    private int levelID;

    public ScrollRect gunScrollRect;

    public Transform selectIcon;
    /// <summary>
    /// One-based slot number that the next SelectGunItem writes into. It is set by
    /// ChangeGunBtnClick.
    /// </summary>
    private int curSelectctIndex = 1;

    public List<Toggle> toggles = new List<Toggle>();

    /// <summary>
    /// Target animals of the current level. ChangeTab's one-based page index selects from this
    /// list, so page 1 reads element 0.
    /// </summary>
    private List<LevelMissionTargetAnimalParam> levelMissionTargetAnimalParams = new List<LevelMissionTargetAnimalParam>();

    public override void Init()
    {
        base.Init();
        if (Instance == null)
        {
            Instance = this;
        }
        // Gun types are walked as enum values starting at 1, so a count of 3 visits types 1, 2 and
        // 3.
        int gunTypeCount = GunData.Instance.GetGunTypeCount();
        for (int i = 0; i < gunTypeCount; i++)
        {
            List<int> gunIDList = GunData.Instance.GetGunIDList((GunType)(i + 1));
            for (int j = 0; j < gunIDList.Count; j++)
            {
                LevelInfoGunItem gunItem = ResourcesManager.Instance.LoadUIItem("LevelInfoGunItem").GetComponent<LevelInfoGunItem>();
                gunItem.Init(gunIDList[j]);
                gunItem.transform.SetParent(allGunItemContainer);
                // SetParent keeps the world transform by default, so position, rotation and scale
                // are reset to sit cleanly inside the container.
                gunItem.rectTransform().anchoredPosition3D = Vector3.zero;
                gunItem.transform.localEulerAngles = Vector3.zero;
                gunItem.transform.localScale = Vector3.one;
                gunItem.gameObject.SetActive(false);
                gunItems.Add(gunItem);
            }
        }

        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList.Length; i++)
        {
            LevelInfoGunCTItem gunItem = ResourcesManager.Instance.LoadUIItem("LevelInfoGunCTItem").GetComponent<LevelInfoGunCTItem>();
            gunItem.Init(PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList[i], i + 1);
            gunItem.transform.SetParent(equipGunItemContainer);
            gunItem.rectTransform().anchoredPosition3D = Vector3.zero;
            gunItem.transform.localEulerAngles = Vector3.zero;
            gunItem.transform.localScale = Vector3.one;
            gunCTItems.Add(gunItem);
        }
    }

    public void SetData(int levelID)
    {
        this.levelID = levelID;
        // Text is looked up by level-specific keys, so level 4 reads "LevelName_4" and
        // "LevelMissionDesc_4".
        title.text = LocalizationManager.Instance.GetText(StringUtils.Format("LevelName_{0}", levelID));
        equipTitle.text = LocalizationManager.Instance.GetText("正在装备的枪械");
        missionDesc.text = LocalizationManager.Instance.GetText(StringUtils.Format("LevelMissionDesc_{0}", levelID));

        // Free levels hide the award block and use a different position for the description and
        // the target toggles than rewarded levels do.
        if (DataManager.Instance.GetIsFreeLevel(levelID))
        {
            transform.Find("Content/Award").gameObject.SetActive(false);
            (transform.Find("Content/DescBG")).rectTransform().anchoredPosition = new Vector2(-220, -270f);
            (transform.Find("ToggleGroup")).rectTransform().anchoredPosition = new Vector2(-145, -170f);

        }
        else
        {
            transform.Find("Content/Award").gameObject.SetActive(true);

            (transform.Find("Content/DescBG")).rectTransform().anchoredPosition = new Vector2(-220, -180f);
            (transform.Find("ToggleGroup")).rectTransform().anchoredPosition = new Vector2(-145, -92.6f);

            awardTitle.text = LocalizationManager.Instance.GetText("任务奖励");
            LevelRewardParam param;
            // Rewarded levels show the first-clear reward until the player has challenged the
            // level, and the replay reward after that.
            if (PlayerData.Instance.GetIsFirstChallenge(levelID))
            {
                param = LevelUIData.Instance.GetFirstRewardParam(levelID);
            }
            else
            {
                param = LevelUIData.Instance.GetReplayRewardParam(levelID);
            }
            coinText.text = param.coinReward.ToString();
            expText.text = param.expReward.ToString();
        }
        startBtnText.text = LocalizationManager.Instance.GetText("进入游戏");
        targetAnimalTitle.text = LocalizationManager.Instance.GetText("任务目标");
        levelMissionTargetAnimalParams = LevelUIData.Instance.GetTargetAnimalParam(levelID);

        // Every toggle is hidden first, then one is shown per target animal, so a level with two
        // targets shows toggles 0 and 1.
        for (int i = 0; i < toggles.Count; i++)
        {
            toggles[i].gameObject.SetActive(false);
        }
        for (int i = 0; i < levelMissionTargetAnimalParams.Count; i++)
        {
            toggles[i].gameObject.SetActive(true);
        }

        if (levelMissionTargetAnimalParams.Count == 1)
        {
            targetAnimalName.text = LocalizationManager.Instance.GetText(EnemyAnimalData.Instance.GetName(levelMissionTargetAnimalParams[0].targetAnimalID.ToString()));
        }
        else
        {
            string targetAnimalNames = string.Empty;
            for (int i = 0; i < levelMissionTargetAnimalParams.Count; i++)
            {
                targetAnimalNames += (LocalizationManager.Instance.GetText(EnemyAnimalData.Instance.GetName(levelMissionTargetAnimalParams[i].targetAnimalID.ToString())) + "-");
            }
            // Drops the separator left after the last name, so "A-B-" becomes "A-B".
            targetAnimalNames = targetAnimalNames.Substring(0, targetAnimalNames.Length - 1);
            targetAnimalName.text = targetAnimalNames;
        }


        // Refreshes the slot views from saved data, because SelectGunItem calls SetData after
        // equipping a gun.
        int[] curEquippedGunIDs = PlayerData.Instance.GetCurEquippedGun();
        for (int i = 0; i < curEquippedGunIDs.Length; i++)
        {
            gunCTItems[i].Init(curEquippedGunIDs[i], i + 1);
        }
    }


    private void ChangeAnimalModel(int animalID)
    {
        //切换动物动画
        UIModelController.Instance.SelectAnimal(animalID, null);
    }


    public override void Show()
    {
        base.Show();
        // Each gun view refreshes its own state before the first target animal model is shown.
        // Show and OnResume both do this.
        for (int i = 0; i < gunItems.Count; i++)
        {
            gunItems[i].RefreshSelfInfo();
        }

        ChangeTab(1);
        AdManager.Instance.PlayerAD(AdType.LevelInfoPanel_Show, null);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.LevelInfoPanel_Hide, null);
    }

    public override void OnResume()
    {
        base.OnResume();
        for (int i = 0; i < gunItems.Count; i++)
        {
            gunItems[i].RefreshSelfInfo();
        }
        ChangeTab(1);
    }

    public void StartBtnClick()
    {

        PlayerData.Instance.CurSelectLevelId = levelID;
        PlayerData.Instance.SetLevelMission(levelID);
        string sceneName = LevelData.Instance.GetSceneName(levelID);
        // The scene name must match a SceneType member. If it does not, Enum.Parse throws before
        // the scene load starts.
        PublicSceneObj.Instance.CurScene = (SceneType)System.Enum.Parse(typeof(SceneType), sceneName);
        UIModelController.Instance.HideAllModel();
        PublicSceneObj.Instance.LoadScene(sceneName);
    }

    public void ChangeGunBtnClick(int gunID, int ctIndex)
    {
        curSelectctIndex = ctIndex;
        // The gun type is the ID's tens part, so gun 23 belongs to GunType 2.
        GunType gunType = (GunType)(gunID / 10);
        // The click toggles the list. An open list only closes. A closed list opens and also
        // re-selects the clicked gun, which moves the selection marker onto it.
        bool isActive = gunScrollRect.gameObject.activeSelf;

        ShowGunItemContainer(gunType, isActive);

        if (isActive)
            return;
        for (int i = 0; i < gunItems.Count; i++)
        {
            if (gunItems[i].curGunID == gunID)
            {
                SelectGunItem(gunItems[i]);
                break;
            }
        }
    }

    public void ExchangeGunBtnClick()
    {
        PlayerData.Instance.ExchangeGun();
        int[] curEquippedGunIDs = PlayerData.Instance.GetCurEquippedGun();
        for (int i = 0; i < curEquippedGunIDs.Length; i++)
        {
            gunCTItems[i].Init(curEquippedGunIDs[i], i + 1);
        }
    }

    public void CloseBtnClick()
    {
        UIManager.Instance.HidePanel();
    }

    public void ShowGunItemContainer(GunType gt, bool state)
    {
        // Stops a slide that is still running, so an open and a close never animate at the same
        // time.
        DOTween.Kill("GunScrollRect");
        if (state)
        {//隐藏当前显示的Item
            // Closing slides the list out to x = -300. When the slide finishes, every gun view is
            // hidden and returned to the holding container.
            gunScrollRect.rectTransform().DOAnchorPos(new Vector2(-300, 0), 0.5f).OnComplete(() =>
            {
                gunScrollRect.gameObject.SetActive(false);
                for (int i = 0; i < gunItems.Count; i++)
                {
                    gunItems[i].gameObject.SetActive(false);
                    gunItems[i].transform.SetParent(allGunItemContainer);
                }
            }).SetId("GunScrollRect");
        }
        else
        {//显示已购买的Item
            // Opening shows and reparents only the guns the player has bought, at the start of the
            // slide, then slides the list in to x = 16.
            gunScrollRect.rectTransform().DOAnchorPos(new Vector2(16, 0), 0.5f).OnStart(() =>
            {
                for (int i = 0; i < gunItems.Count; i++)
                {
                    bool isBuy = gunItems[i].isBuy;
                    gunItems[i].gameObject.SetActive(isBuy);
                    gunItems[i].transform.SetParent(isBuy ? gunItemActiveContainer : allGunItemContainer);
                }
                gunScrollRect.gameObject.SetActive(true);
            }).SetId("GunScrollRect");

        }
    }

    public void SelectGunItem(LevelInfoGunItem gunItem)
    {
        // The marker becomes the first child of the chosen item, so the item's own graphics draw
        // over it.
        selectIcon.SetParent(gunItem.transform);
        selectIcon.SetAsFirstSibling();
        selectIcon.transform.localPosition = Vector3.zero;
        PlayerData.Instance.EquipGun(gunItem.curGunID, curSelectctIndex);
        // The slot number is one-based, so slot 2 updates gunCTItems[1].
        gunCTItems[curSelectctIndex - 1].Init(gunItem.curGunID, curSelectctIndex);
        SetData(levelID);
    }


    public override void ChangeTab(int pageIndex)
    {
        // Shows the model of the chosen target animal. Page 2 uses the second target.
        ChangeAnimalModel(levelMissionTargetAnimalParams[pageIndex - 1].targetAnimalID);
    }


}
