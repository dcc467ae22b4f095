/*
 * Checks the framework the game's launch depends on: UIManager's panel stack with full panels and
 * dialogs, TimeManager's one-shot, repeating and paused tasks, LocalizationManager's choice of
 * language, and AdManager reporting a rewarded ad back to its caller. Each test starts from
 * EngineTest's empty engine, and the panel test writes a save with the tutorial off before the
 * menu starts. The timer checks count frames at 30 per second.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The rules the launch rests on: the panel stack, timed tasks, the language choice and the ad round trip.
/// </summary>
public class FrameworkTests : EngineTest
{
    [Fact]
    public void PanelsStackAndTheMenuUnderAFullPanelResumes()
    {
        // Without the tutorial off, the guide would open on the menu and take over the stack.
        PlayerData.Instance.SetGuideActive(false);
        PlayerData.Instance.SaveData();
        ResetPlainSingletons();
        MainUIPanel main = GameDriver.StartToMainMenu();
        InfoPanel info = GameDriver.Open<InfoPanel>();
        UIManager ui = UIManager.Instance;
        // The weapon dot is shown until the weapon panel has been opened.
        Assert.True(main.weaponRedPoint.activeSelf);

        main.WeaponBtnClick();
        BasePanel weapon = ui.panelDict[PanelType.WeaponPanel];
        // A full panel hides the menu under it, and the info bar swaps in its back button.
        Assert.False(main.gameObject.activeSelf);
        Assert.True(info.backBtn.activeSelf);

        // A dialog lies over the full panel, which stays shown, and closing it leaves that panel on top.
        TipsPanel.Instance.SetData("提示", "购买成功");
        ui.ShowPanel(PanelType.TipsPanel);
        Assert.Equal(PanelType.TipsPanel, ui.curUIPanelType);
        Assert.True(weapon.gameObject.activeSelf);
        TipsPanel.Instance.CancleClick();
        Assert.Equal(PanelType.WeaponPanel, ui.curUIPanelType);
        Assert.False(TipsPanel.Instance.gameObject.activeSelf);
        Assert.True(weapon.gameObject.activeSelf);

        // Back from the full panel: the menu is shown again and redraws its dots (the guns were seen).
        info.BackBtnClick();
        Assert.Equal(PanelType.MainUIPanel, ui.curUIPanelType);
        Assert.False(weapon.gameObject.activeSelf);
        Assert.True(main.gameObject.activeSelf);
        Assert.False(main.weaponRedPoint.activeSelf);
        Assert.True(info.settingBtn.activeSelf);
    }

    [Fact]
    public void TimedTasksFireOnceOrRepeatAndWaitWhilePaused()
    {
        TimeManager timer = TimeManager.Instance;
        int once = 0, repeats = 0;
        float left = -1f;
        // A one-shot task after 0.5 s, whose second callback receives the time left on each frame.
        timer.AddTimeTask(0.5f, false, () => once++, t => left = t);
        int repeating = timer.AddTimeTask(0.2f, true, () => repeats++);

        GameDriver.Step();
        // After one frame, one frame time has passed.
        Assert.Equal(0.5f - EngineHost.FrameTime, left, 3);
        // 16 frames are about 0.53 s: the one-shot has fired, and the repeater at 0.2 and 0.4 s
        // gives 2.
        GameDriver.Step(15);
        Assert.Equal(1, once);
        Assert.Equal(2, repeats);
        // 31 frames are about 1.03 s: three more repeats at 0.6, 0.8 and 1.0 s give 5, and the
        // one-shot does not fire again.
        GameDriver.Step(15);
        Assert.Equal(1, once);
        Assert.Equal(5, repeats);

        timer.SetGamePause(true);
        GameDriver.Step(30);
        Assert.Equal(5, repeats);
        timer.SetGamePause(false);
        // Unpaused but removed by the id AddTimeTask returned, the task stays silent.
        timer.RemoveTimeTask(repeating);
        GameDriver.Step(30);
        Assert.Equal(5, repeats);
    }

    [Fact]
    public void TextsFollowTheBuildsLanguageAndUnknownKeysShowAsWritten()
    {
        LocalizationManager texts = LocalizationManager.Instance;
        Assert.Equal("剑龙", texts.GetText("剑龙"));
        // A key with no entry comes back as written.
        Assert.Equal("no such key", texts.GetText("no such key"));
        BuildSetting.Instance.language = LanguageType.EN;
        try
        {
            Assert.Equal("Stegosaurus", texts.GetText("剑龙"));
        }
        finally
        {
            // Put back even if the assertion fails, so later code does not run in English.
            BuildSetting.Instance.language = LanguageType.CN;
        }
    }

    [Fact]
    public void ARewardedAdReportsWatchedToTheCallersCallback()
    {
        // Nullable, so a callback that never runs stays null rather than reading as false.
        bool? watched = null;
        AdManager.Instance.PlayerAD(AdType.coinGift, ok => watched = ok);
        // A second ad with no callback is queued behind the first; two frames then let the first
        // report back.
        AdManager.Instance.PlayerAD(AdType.open_home_page);
        GameDriver.Step(2);
        Assert.True(watched);
    }
}
