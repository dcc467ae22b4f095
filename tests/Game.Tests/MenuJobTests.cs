/*
 * Drives the main menu's panels through their own button handlers on a save built for each test,
 * then checks what the panels show and what reaches the save file. StartWith edits the PlayerData
 * singleton, writes it, resets the plain singletons and boots to the main menu. Saved quits the
 * host, which saves, and reloads the data from disk, so asserts on its result test the file and
 * not memory. GameDriver.Step advances frames so that panels opened by a tap finish filling before
 * their fields are read. Tests that change BuildSetting or the current culture put them back in
 * finally blocks, so later tests start from the usual state.
 */
using System;
using System.Globalization;
using System.Linq;
using Library;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's jobs (J2, J3, J10-J15, J19), tapped as the host taps them, on a save made for each test.
/// </summary>
public class MenuJobTests : EngineTest
{
    /// <summary>
    /// Evaluated on each access, so after a reset it returns whichever UIManager instance is
    /// current.
    /// </summary>
    static UIManager UI => UIManager.Instance;

    /// <summary>Starts on a save with the guides done, level 8, 5000 coins and levels 101-103 open (103 never played).</summary>
    static MainUIPanel StartWith(Action<PlayerDataParam> edit = null)
    {
        PlayerData data = PlayerData.Instance;
        data.SetGuideActive(false);
        data.playerData.playerInfo.playerLevel = 8;
        data.playerData.playerInfo.coin = 5000;
        // Only 103 gets true as the second LevelInfoParam argument, which is the never-played
        // state the summary describes.
        data.playerData.LevelInfo.unlockLevelList = new[] { 101, 102, 103 }.Select(id => new LevelInfoParam(id, id == 103)).ToList();
        // The edit runs after the defaults so a test can override or extend them, and before
        // SaveData so its changes reach the file.
        edit?.Invoke(data.playerData);
        data.SaveData();
        // Resetting after the write makes the singletons reload from the file just saved, as they
        // would at game start.
        ResetPlainSingletons();
        return GameDriver.StartToMainMenu();
    }

    /// <summary>Quits (the game saves on quit) and reads the save back from its file.</summary>
    static PlayerDataParam Saved()
    {
        // Quit must come before the reset, because the save is written on quit and the reset then
        // reads it back.
        EngineHost.Quit();
        ResetPlainSingletons();
        return PlayerData.Instance.playerData;
    }

    /// <summary>
    /// First throws when nothing matches, so a missing item fails the test instead of returning
    /// null.
    /// </summary>
    static T Open<T>(Func<T, bool> match) where T : Component
    {
        return UnityEngine.Object.FindObjectsOfType(typeof(T)).Cast<T>().First(match);
    }

    [Fact]
    public void ChosenLevelShowsItsTargetsAndRewardAndStarts()
    {
        // With 201 open the map opens on chapter 2, only its tab on; the chapter 1 tab turns to chapter 1.
        StartWith(d => d.LevelInfo.unlockLevelList.Add(new LevelInfoParam(201, true))).SelectLevelBtnClick();
        // One frame lets the map panel build its level items before they are read.
        GameDriver.Step();
        SelectLevelPanel map = SelectLevelPanel.Instance;
        // Item 0 shows "2-1" because 201 being open makes chapter 2 the chapter the map starts on.
        Assert.Equal("2-1", GameDriver.Open<LevelItem>(0).levelName.text);
        Assert.Equal(new[] { false, true, false }, map.toggles.Select(t => t.isOn));
        // Setting isOn on a Unity Toggle fires its value-changed event, and the list is rebuilt
        // for chapter 1.
        map.toggles[0].isOn = true;
        Assert.Equal("1-1", GameDriver.Open<LevelItem>(0).levelName.text);
        Assert.Equal(new[] { true, false, false }, map.toggles.Select(t => t.isOn));
        // Items 2 and 3 are the third and fourth chapter 1 levels: 103 is in the open list, the
        // next one is not.
        Assert.True(GameDriver.Open<LevelItem>(2).levelBtn.interactable);
        Assert.False(GameDriver.Open<LevelItem>(3).levelBtn.interactable);

        GameDriver.Open<LevelItem>(0).OnItemClick();
        Assert.Equal("380", LevelInfoPanel.Instance.coinText.text); // 101 played: the replay reward
        LevelInfoPanel.Instance.CloseBtnClick();
        // The step lets the info panel fill with 103's data before it is read.
        GameDriver.Open<LevelItem>(2).OnItemClick();
        GameDriver.Step();

        LevelInfoPanel info = LevelInfoPanel.Instance;
        Assert.Equal("森林第3关", info.title.text);
        Assert.Equal("槽齿龙-剑龙", info.targetAnimalName.text);
        Assert.Equal("1750", info.coinText.text);
        Assert.Equal("270", info.expText.text);
        info.StartBtnClick();
        // Starting the level records the choice and the mission targets, and Saved reads them back
        // from the file.
        PlayerDataParam saved = Saved();
        Assert.Equal(103, saved.playerInfo.selectLevelId);
        // Each target is written as id:count, giving two targets with counts 2 and 1.
        Assert.Equal(new[] { "1:2", "2:1" }, saved.levelMissionInfo.targetAnimalParams.Select(t => t.targetAnimalID + ":" + t.targetAnimalCount));
    }

    [Fact]
    public void BriefingLoadoutTakesABoughtGunAndSwapsSlots()
    {
        StartWith(d =>
        {
            // The save already owns 11, so this makes three bought guns; 11 and 21 start equipped.
            d.WeaponInfo.ownedGunIDList.AddRange(new[] { 12, 21 });
            d.WeaponInfo.equippedGunIDList = new[] { 11, 21 };
        }).SelectLevelBtnClick();
        GameDriver.Step();
        GameDriver.Open<LevelItem>(0).OnItemClick();
        LevelInfoPanel.Instance.gunScrollRect.gameObject.SetActive(false); // the prefab holds the list closed

        // Tapping the slot item opens the gun list, and the 20 steps let its items fill.
        GameDriver.Open<LevelInfoGunCTItem>(0).OnItemClick();
        GameDriver.Step(20);
        Assert.Equal(3, GameDriver.OpenCount<LevelInfoGunItem>()); // only the bought guns
        // Picking 12 for slot 1 replaces 11 there, which gives [12, 21].
        Open<LevelInfoGunItem>(g => g.curGunID == 12).OnItemClick();
        Assert.Equal(new[] { 12, 21 }, PlayerData.Instance.GetCurEquippedGun());
        Open<LevelInfoGunItem>(g => g.curGunID == 21).OnItemClick(); // in the other slot: the two swap
        Assert.Equal(new[] { 21, 12 }, PlayerData.Instance.GetCurEquippedGun());
        // The exchange button swaps the two slots again, so the file holds [12, 21], not the [21,
        // 12] asserted just before.
        LevelInfoPanel.Instance.ExchangeGunBtnClick();

        Assert.Equal(new[] { 12, 21 }, Saved().WeaponInfo.equippedGunIDList);
    }

    [Fact]
    public void WeaponPanelBuysWithCoinsOrExpEquipsAndOffersAnAdWhenCoinsAreShort()
    {
        // 850 exp is enough for the exp-priced gun below, with 50 left over.
        StartWith(d => d.playerInfo.exp = 850).WeaponBtnClick();
        GameDriver.Step();
        WeaponPanel panel = WeaponPanel.Instance;
        // After switching to tab 2, guns 21, 22 and 23 are among the live items.
        panel.ChangeTab(2);
        Open<GunItem>(g => g.gunID == 21).OnItemClick();
        // The first press buys 21: coins drop from 5000 to 2000, a price of 3000.
        panel.buyBtn.onClick.Invoke();
        Assert.Equal(2000, PlayerData.Instance.Coin);
        Assert.Equal("装备", panel.buyBtnText.text);
        // The same button now equips, and EquipGunItem index 1 puts 21 into the second slot, which
        // leaves the panel open.
        panel.buyBtn.onClick.Invoke();
        GameDriver.Step();
        GameDriver.Open<EquipGunItem>(1).OnItemClick();
        Assert.Equal(PanelType.WeaponPanel, UI.curUIPanelType);

        Open<GunItem>(g => g.gunID == 23).OnItemClick(); // priced in the other type, paid with exp
        panel.buyBtn.onClick.Invoke();
        // 850 exp minus the gun's price leaves 50, so 23 cost 800 exp.
        Assert.Equal(50, PlayerData.Instance.Exp);

        Open<GunItem>(g => g.gunID == 22).OnItemClick(); // 12000 coins: refused
        panel.buyBtn.onClick.Invoke();
        Assert.False(PlayerData.Instance.GetGunIsBuy(22));
        Assert.Equal("金币不足", TipsPanel.Instance.titleText.text);
        // Confirming the dialog plays the ad, and after two frames its reward has arrived: the
        // saved coins are 2000 + 2000 = 4000.
        TipsPanel.Instance.SureClick();
        GameDriver.Step(2);

        PlayerDataParam saved = Saved();
        Assert.Equal(4000, saved.playerInfo.coin);
        Assert.Equal(new[] { 11, 21, 23 }, saved.WeaponInfo.ownedGunIDList);
        Assert.Equal(new[] { 11, 21 }, saved.WeaponInfo.equippedGunIDList);
    }

    [Fact]
    public void HunterPanelSpendsASkillPointAndTheAdResetsThem()
    {
        // Level 8 with no skills spent gives the 8 points that the reset later restores.
        StartWith().HunterBtnClick();
        GameDriver.Step();
        HunterPanel panel = HunterPanel.Instance;
        SkillItem footprints = Open<SkillItem>(s => s.skillID == 22); // needs skill 11 at its top level
        Assert.False(footprints.levelText.gameObject.activeSelf);

        // No skill is picked first, so the upgrade applies to the panel's starting selection,
        // which the saved list shows is 11. Points go from 8 to 7.
        panel.UpgradeSkillBtnClick();
        GameDriver.Step();
        Assert.Equal("剩余技能点:7", panel.hadSkillPointText.text);
        Assert.False(panel.upgradeBtn.interactable); // skill 11 has one level
        Assert.True(footprints.levelText.gameObject.activeSelf);
        Assert.Equal(1, Saved().skillinfo.unlockSkillList.Single(s => s.skillID == 11).skillLevel);

        // The reset goes through an ad, and the two steps let its answer arrive.
        panel.ResetBtnClick();
        GameDriver.Step(2);
        Assert.Equal("重置成功", TipsPanel.Instance.tipsText.text);
        Assert.Equal("剩余技能点:8", panel.hadSkillPointText.text);
        // An empty list means every point is back, 8 as shown above.
        Assert.Empty(Saved().skillinfo.unlockSkillList);
    }

    [Fact]
    public void BountyMissionIsTakenAdvancedByAKillClaimedAndCooledDown()
    {
        // Slot 0 is preset under way on mission 1; its kill count starts at 2, going by the 3 read
        // after one kill.
        StartWith(d => d.rewardMissionInfo.rewardMissionInfoParams[0] = new RewardMissionInfoParam(MissionState.UnderWay, 1, 2, "0")).MissionBtnClick();
        GameDriver.Step();
        RewardMissionInfoParam[] slots = PlayerData.Instance.playerData.rewardMissionInfo.rewardMissionInfoParams;
        Assert.Equal(MissionState.UnderWay, slots[1].missionState); // level 8 opens slot 2: a mission is taken
        Assert.NotEqual(0, slots[1].missionID);
        Assert.Equal(MissionState.Lock, slots[2].missionState);

        slots[1].missionID = 2; // a bounty on any dinosaur
        RewardMissionCheckManager.Instance.MissionCheck(MissionType.Kill_Head, 1); // another mission type: counts for neither
        RewardMissionCheckManager.Instance.MissionCheck(MissionType.Kill_AllParts, 1); // the hunt's kill report
        ResetPlainSingletons(); // the report saved it
        // GetRewardMissionInfoParam is 1-based: slot 1 goes from 2 to 3, and the new slot 2 goes
        // from 0 to 1.
        Assert.Equal(3, PlayerData.Instance.GetRewardMissionInfoParam(1).curKillCount);
        Assert.Equal(1, PlayerData.Instance.GetRewardMissionInfoParam(2).curKillCount);
        // The panel is hidden and opened again so its items are rebuilt from the updated save.
        UI.HidePanel();
        GameDriver.Open<MainUIPanel>().MissionBtnClick();
        RewardMissionItem item = GameDriver.Open<RewardMissionItem>(0);
        Assert.True(item.getRewardBtn.gameObject.activeSelf);

        item.GetRewardBtnClick();
        // Claiming adds 600 coins, taking 5000 to 5600.
        Assert.Equal(5600, PlayerData.Instance.Coin);
        Assert.Equal(120, PlayerData.Instance.Exp);
        RewardMissionInfoParam slot = PlayerData.Instance.GetRewardMissionInfoParam(1);
        Assert.Equal(MissionState.CountDown, slot.missionState);
        // The count-down ends about ten minutes ahead; the range allows one minute either way.
        Assert.InRange(Util.TimeStamp2DateTime(double.Parse(slot.countDownTimeStamp)), DateTime.Now.AddMinutes(9), DateTime.Now.AddMinutes(11));

        // A mission got by ad stays when the old ten-minute count-down would have run out.
        item.PlayAdToGetNewMission();
        // The ad answer needs two frames before the slot takes its new mission.
        GameDriver.Step(2);
        int missionID = slot.missionID;
        Assert.Equal(MissionState.UnderWay, slot.missionState);
        // Steps far past the cancelled ten-minute count-down, and the slot must still hold the
        // mission the ad gave.
        GameDriver.Step(18100);
        // Index 0 in the array is the slot GetRewardMissionInfoParam(1) returned.
        Assert.Equal(missionID, Saved().rewardMissionInfo.rewardMissionInfoParams[0].missionID);
    }

    [Fact]
    public void SettingsAreStoredReadBackAndShownInTheBuildsLanguage()
    {
        StartWith();
        GameDriver.Open<InfoPanel>().SettingBtnClick();
        SettingPanel panel = GameDriver.Open<SettingPanel>();
        Assert.Equal("设置", panel.title.text);
        // The slider and its handler both get 0.3, so the stored volume and the slider agree.
        panel.musicSlider.value = 0.3f;
        panel.OnMusicSliderValueChange(0.3f);
        panel.OnSensitiveValueChange(0.5f);
        panel.LowQualityOnClick(true);

        // Resetting the host and singletons means the values read below can come only from stored
        // settings.
        EngineHost.Reset();
        ResetPlainSingletons();
        // The language is set before booting so the panel texts load in English.
        BuildSetting.Instance.language = LanguageType.EN;
        try
        {
            GameDriver.StartToMainMenu();
            GameDriver.Open<InfoPanel>().SettingBtnClick();
            panel = GameDriver.Open<SettingPanel>();
            Assert.Equal(0.3f, panel.musicSlider.value);
            Assert.Equal(0.3f, AudioManager.Instance.MusicVolume);
            Assert.Equal(0.5f, panel.sensitiveSlider.value);
            Assert.Equal(DevicesQualityLevel.Low, SettingData.Instance.QualityLevel);
            Assert.Equal("Settings", panel.title.text);

            // A label that translates itself on enable keeps its key when shown again in another language.
            GameObject label = new GameObject("label");
            // The label is kept inactive while its components are added, so its enable handling
            // runs only once the key text is set.
            label.SetActive(false);
            AutoChangeLanguage auto = label.AddComponent<AutoChangeLanguage>();
            auto.text = label.AddComponent<TMPro.TextMeshProUGUI>();
            auto.text.text = "设置";
            label.SetActive(true);
            Assert.Equal("Settings", auto.text.text);
            label.SetActive(false);
            BuildSetting.Instance.language = LanguageType.CN;
            // Showing the label again in CN gives back the original text, which shows the key was
            // kept and not replaced by the English translation.
            label.SetActive(true);
            Assert.Equal("设置", auto.text.text);
        }
        finally
        {
            // Restored even when an assert fails, so later tests run in CN.
            BuildSetting.Instance.language = LanguageType.CN;
        }
    }

    [Fact]
    public void UnpaidGiftPurchaseGrantsNothing()
    {
        // The gift list is indexed by gift type minus one; the colour string uses dots as decimal
        // separators.
        StartWith(d => d.giftInfo.shenhe.giftInfoParams[(int)GiftType.Weapon - 1].btnTextColor = "1,0.5,0,1").ShopBtnClick();
        GameDriver.Step();
        CultureInfo culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a phone with decimal commas: the gift's colour reads the same
        try
        {
            // Opening the gift reads its colour while the German culture is active.
            Open<GiftItem>(g => g.giftParam.giftType == GiftType.Weapon).BuyClick();
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // A green of 0.5 shows the string was parsed with dot decimals, whatever the culture.
        Assert.Equal(0.5f, GiftPanel.Instance.tips.color.g);
        // The two steps let the pay answer arrive; it comes back unpaid, so the panel stays open.
        GiftPanel.Instance.BuyClick();
        GameDriver.Step(2);

        Assert.Equal(PanelType.GiftPanel, UI.curUIPanelType);
        ResetPlainSingletons(); // the pay answer saved
        GiftDataParam gifts = PlayerData.Instance.playerData.giftInfo;
        // Nothing was granted: the weapon gift stays off and only gun 11 is owned.
        Assert.False(gifts.weaponEnable);
        Assert.Equal(new[] { 11 }, PlayerData.Instance.playerData.WeaponInfo.ownedGunIDList);
    }

    [Fact]
    public void GiftPopUpWaitsForTheGuidesAndSkipsTheReviewVersionAndWhatIsOwned()
    {
        // The trophy guide flag is changed after the guides were marked done, so the first check
        // below leaves the menu as it is.
        StartWith(d => d.guideInfo.firstShowTrophyGuide = false);
        GiftCheckManager check = GiftCheckManager.Instance;
        BuildSetting.Instance.giftVersionType = GiftVersionType.LiBaoHei; // pops up at the first trigger
        try
        {
            // Init reads the current version type, so it runs again after the type changes below.
            check.Init();
            check.CheckGift(GiftType.MapTips);
            Assert.Equal(PanelType.MainUIPanel, UI.curUIPanelType);
            PlayerData.Instance.SetGuideActive(false);
            // Marking the map-tips gift as owned makes the next check skip it, even with the
            // guides done.
            PlayerData.Instance.playerData.giftInfo.mapTipsEnable = true;
            check.CheckGift(GiftType.MapTips);
            Assert.Equal(PanelType.MainUIPanel, UI.curUIPanelType);
            check.CheckGift(GiftType.Coin_20000);
            Assert.Equal(PanelType.GiftPanel, UI.curUIPanelType);
            Assert.Equal("20000金币", GiftPanel.Instance.propText.text);
            UI.HidePanel();
            // In the review version no gift pops up, even for one that popped up before.
            BuildSetting.Instance.giftVersionType = GiftVersionType.ShenHe;
            check.Init();
            check.CheckGift(GiftType.Coin_20000);
            Assert.Equal(PanelType.MainUIPanel, UI.curUIPanelType);
        }
        finally
        {
            BuildSetting.Instance.giftVersionType = GiftVersionType.ShenHe;
        }
    }

    [Fact]
    public void CoinAdGrantsCoinsUntilTheDailyLimit()
    {
        // 19 of the day's coin ads are used, so one more is allowed.
        MainUIPanel menu = StartWith(d => d.adInfo.todayCoinGiftTime = 19);
        menu.CoinGiftBtnClick();
        GameDriver.Step(2);
        // The twentieth ad grants 2000 coins.
        Assert.Equal("2000", TipsPanel.Instance.coinObj.transform.Find("Text").GetComponent<TMPro.TextMeshProUGUI>().text);
        TipsPanel.Instance.SureClick();
        // A twenty-first ad is refused with the daily-limit message.
        menu.CoinGiftBtnClick();
        GameDriver.Step(2);
        Assert.Equal("今日免费金币已领完，明天再来吧", TipsPanel.Instance.tipsText.text);

        PlayerDataParam saved = Saved();
        // 5000 + 2000 = 7000, and the day's count stops at 20.
        Assert.Equal(7000, saved.playerInfo.coin);
        Assert.Equal(20, saved.adInfo.todayCoinGiftTime);
    }

    [Fact]
    public void TipDialogRunsItsCallbackOnceAndPopUpTipsShowOneAtATime()
    {
        StartWith();
        TipsPanel tips = TipsPanel.Instance;
        // The ad dialog is set first, so that the plain dialog set after it has to restore its own
        // buttons.
        tips.SetAdsData("金币不足", "观看广告获得2000金币");
        int sure = 0;
        tips.SetData("提示", "购买成功", () => sure++);
        UI.ShowPanel(PanelType.TipsPanel);
        Assert.True(tips.confirmBtn.gameObject.activeSelf); // not left hidden by the ad dialog before
        Assert.False(tips.adConfirmBtn.gameObject.activeSelf);
        tips.SureClick();
        Assert.Equal(1, sure);
        Assert.Null(tips.sureCallback); // a second tap cannot run it again
        Assert.Equal(PanelType.MainUIPanel, UI.curUIPanelType);
        // A callback that opens the dialog again leaves the new dialog its own callback.
        void Ask(Action sureCb, Action cancleCb) { tips.SetData("提示", "", sureCb, cancleCb); UI.ShowPanel(PanelType.TipsPanel); }
        // The first tap runs the outer callback, which reopens the dialog with the inner one, and
        // the second tap runs that. Sure goes from 1 to 2.
        Ask(() => Ask(() => sure++, null), null);
        tips.SureClick();
        tips.SureClick();
        // The same nesting through cancel takes sure from 2 to 3.
        Ask(null, () => Ask(null, () => sure++));
        tips.CancleClick();
        tips.CancleClick();
        Assert.Equal(3, sure);
        Assert.Equal(PanelType.MainUIPanel, UI.curUIPanelType);

        // Pop-up tips are tested inside a level.
        GameDriver.EnterLevel(101);
        PathologicalGames.PoolManager.Pools["UIItemPool"].transform.position = new Vector3(0, 300, 0); // in the canvas, off the origin
        PopUpManager popUps = PopUpManager.Instance;
        popUps.ShowPopUpTip(PopUpType.Exp, "65", Vector3.zero);
        popUps.ShowPopUpTip(PopUpType.Coin, "380", Vector3.zero);
        // Tips show one at a time: after one frame only the exp tip, queued first, is visible.
        GameDriver.Step();
        Assert.Equal(new[] { "经验值+65" }, UnityEngine.Object.FindObjectsOfType(typeof(PopUpTip)).Cast<PopUpTip>().Select(t => t.tipText.text));
        Transform exp = GameDriver.Open<PopUpTip>().transform;
        Vector3 shown = exp.position;
        GameDriver.Step(10);
        // Ten frames on, the coin tip has joined it.
        Assert.Equal(2, GameDriver.OpenCount<PopUpTip>());
        Assert.InRange(exp.position.y - shown.y, 1f, 20f); // rises from where it showed
        // Ninety more frames and every tip has gone.
        GameDriver.Step(90);
        Assert.Equal(0, GameDriver.OpenCount<PopUpTip>());
        popUps.ShowPopUpTip(PopUpType.Damage, "320", Vector3.zero);
        GameDriver.Step();
        Assert.Equal(1f, GameDriver.Open<PopUpTip>().canvasGroup.alpha); // a reused tip is not left faded out
    }
}
