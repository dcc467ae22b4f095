/*
 * Plays the tutorial through GuidePanel's taps and checks what each step does and what the guide
 * info saves. The first test follows the steps from the menu through the level map and briefing
 * into the hunt. The second turns the tutorial off but clears the trace and trophy flags, so these
 * guides fire once from game events and pause the hunt. SavedGuide reloads the save before reading
 * it.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The tutorial (J16): GuideEvent's checks open GuidePanel's steps, taps run the steps' actions, the guide info is saved.
/// </summary>
public class GuideTests : EngineTest
{
    /// <summary>
    /// Dropping the singletons makes PlayerData load its save file again, so the flags returned are
    /// the ones written to disk, not the copy held in memory.
    /// </summary>
    private static GuideDataParam SavedGuide()
    {
        ResetPlainSingletons();
        return PlayerData.Instance.playerData.guideInfo;
    }

    [Fact]
    public void TutorialLeadsFromTheMenuIntoTheHuntAndIsSavedWhenFinished()
    {
        GameDriver.StartToMainMenu();
        GuidePanel guide = GameDriver.Open<GuidePanel>();
        Assert.Equal(101, guide.curGuideId);
        // A background tap moves on from step 101 and opens the level map.
        guide.BgBtnClick();
        GameDriver.Step();
        Assert.Equal(PanelType.SelectLevelPanel, UIManager.Instance.curUIPanelType);
        Assert.Equal(102, guide.curGuideId);
        // step 102 waits for a tap on its highlighted level
        guide.BgBtnClick();
        Assert.Equal(102, guide.curGuideId);
        // The highlighted level answers only to the target tap, which moves on to the briefing.
        guide.TargetBtnClick();
        GameDriver.Step();
        Assert.Equal(PanelType.LevelInfoPanel, UIManager.Instance.curUIPanelType);
        // A background tap on the briefing starts the level.
        guide.BgBtnClick();
        GameDriver.StepUntil(() => GameDriver.Open<StartGamePanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);

        GameDriver.Open<StartGamePanel>().StartGameBtnClick();
        GameDriver.Step();
        // The panel is looked up again after the level has loaded instead of reusing the menu's
        // reference.
        guide = GameDriver.Open<GuidePanel>();
        Assert.Equal(105, guide.curGuideId);
        // Step 105 shows the HUD's guide overlay and holds the hunt paused until it is tapped.
        Assert.True(GameUIPanel.Instance.guideObj.activeSelf);
        Assert.Equal(GameMgr.State.Pause, GameMgr.Instance.gameState);
        guide.BgBtnClick();
        GameDriver.Step();
        Assert.False(GameUIPanel.Instance.guideObj.activeSelf);
        Assert.Equal(GameMgr.State.Live, GameMgr.Instance.gameState);
        Assert.Equal(106, guide.curGuideId);
        // Tapping step 106 finishes the tutorial and hides the panel.
        guide.BgBtnClick();
        GameDriver.Step();
        Assert.False(guide.gameObject.activeSelf);

        // saved: the battle guide done and step 106's award
        Assert.True(SavedGuide().firstEnterGame);
        // Nothing else in this test earns coins, so all 1000 come from the award.
        Assert.Equal(1000, PlayerData.Instance.Coin);
    }

    [Fact]
    public void TraceAndTrophyGuidesPopUpOnceAndPauseTheHunt()
    {
        PlayerData player = PlayerData.Instance;
        player.SetGuideActive(false);
        // Both flags are cleared so the trace and trophy guides can still show once after the
        // tutorial is off.
        player.playerData.guideInfo.firstShowTraceGuide = false;
        player.playerData.guideInfo.firstShowTrophyGuide = false;
        player.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GameDriver.EnterLevel(101).StartGameBtnClick();
        GameDriver.Step();

        // near a dinosaur, it is heard within half a second
        EnemyAnimal animal = AnimalMgr.Instance.GetEnemyAnimalList()[0];
        // Ten metres east of a dinosaur is within hearing.
        FPSController.Instance.transform.position = animal.transform.position + new Vector3(10f, 0f, 0f);
        // 30 frames allow up to one second.
        GameDriver.StepUntil(() => GameDriver.Open<DinosaurTraceGuidePanel>() != null, 30);
        Assert.Equal(GameMgr.State.Pause, GameMgr.Instance.gameState);
        GameDriver.Open<DinosaurTraceGuidePanel>().CloseBtnClick();
        GameDriver.Step();
        Assert.Equal(GameMgr.State.Live, GameMgr.Instance.gameState);

        // a second after the first kill
        AfterKillTests.Kill(animal);
        // 40 frames are about 1.3 s, enough for the one-second delay.
        GameDriver.StepUntil(() => GameDriver.Open<DinosaurTrophyGuidePanel>() != null, 40);
        Assert.Equal(GameMgr.State.Pause, GameMgr.Instance.gameState);
        GameDriver.Open<DinosaurTrophyGuidePanel>().CloseBtnClick();
        GameDriver.Step();

        AfterKillTests.Kill(AnimalMgr.Instance.GetEnemyAnimalList()[0]);
        // Two seconds after a second kill, neither guide opens again.
        GameDriver.Step(60);
        Assert.Null(GameDriver.Open<DinosaurTrophyGuidePanel>());
        Assert.Null(GameDriver.Open<DinosaurTraceGuidePanel>());
        // Quitting must leave both flags set in the save that SavedGuide reloads.
        EngineHost.Quit();
        GuideDataParam saved = SavedGuide();
        Assert.True(saved.firstShowTraceGuide);
        Assert.True(saved.firstShowTrophyGuide);
    }
}
