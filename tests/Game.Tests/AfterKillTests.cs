/*
 * Plays level hunts through the real panels to check what follows a kill: the trophy panel's
 * grades and reward, pausing, free-level settlement, the level conclusion, and the level end on
 * timeout or death, plus DataManager's score helpers. Each hunt test writes a save with the
 * tutorial off and the level unlocked, reloads the singletons from it and walks from the main menu
 * into the level. Kills skip aiming: Shoot calls a body part's OnHit directly with a bare bullet
 * carrying gun 11's data, and Kill repeats that within one frame until the animal is dead.
 * GuideTests and HuntTests reuse Shoot and Kill. Frame counts assume 30 frames a second, as the
 * countdown checks show.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// After the kill and at the end of a level: trophy (J6), pause (J7), mission complete and conclusion (J8), level end (J9).
/// </summary>
public class AfterKillTests : EngineTest
{
    /// <summary>
    /// Getters rather than stored fields, so after ResetPlainSingletons they return the freshly
    /// loaded instances instead of stale ones.
    /// </summary>
    private static UIManager UI { get { return UIManager.Instance; } }
    private static PlayerData Player { get { return PlayerData.Instance; } }

    /// <summary>Starts the game on a save with the tutorial done and enters the level's hunt.</summary>
    private static void StartHunt(int levelId)
    {
        // The save must be written and the singletons dropped before the menu starts, so the game
        // loads this state as it would on launch.
        Player.SetGuideActive(false);
        Player.UnlockLevel(levelId);
        Player.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GameDriver.EnterLevel(levelId).StartGameBtnClick();
        GameDriver.Step();
    }

    private static EnemyAnimal Animal(int index)
    {
        // Indexes the live enemy list, whose order shifts once a corpse is pooled and removed from
        // it.
        return AnimalMgr.Instance.GetEnemyAnimalList()[index];
    }

    /// <summary>One bullet of the hunter's first gun hitting the part, as the bullet's ray hit calls it.</summary>
    internal static void Shoot<T>(EnemyAnimal animal) where T : AS_BulletHiter
    {
        // The bullet object is never activated; only its gunData is set before it is handed to the
        // part.
        GameObject bulletObj = new GameObject("Bullet");
        bulletObj.SetActive(false);
        AS_Bullet bullet = bulletObj.AddComponent<AS_Bullet>();
        bullet.gunData = GunData.Instance.GetGunDataParam(11);
        // A default RaycastHit stands in for the ray; the first component of type T among the
        // animal's children takes the hit.
        animal.GetComponentInChildren<T>().OnHit(new RaycastHit(), bullet);
    }

    internal static void Kill(EnemyAnimal animal)
    {
        // No frame is stepped between shots, so every hit lands in the same frame and no escape or
        // bleeding can run in between.
        while (!animal.isDead)
        {
            Shoot<Hit_Body>(animal);
        }
    }

    /// <summary>Walks up to the corpse (FPSController hands it to the trophy panel) and opens its trophy.</summary>
    private static TrophyPanel OpenTrophy(EnemyAnimal corpse)
    {
        // Two metres east of the corpse is close enough for the check-trophy button, which appears
        // after one step.
        FPSController.Instance.transform.position = corpse.transform.position + new Vector3(2f, 0f, 0f);
        GameDriver.Step();
        Assert.True(GameUIPanel.Instance.checkTrophyBtn.gameObject.activeSelf);
        GameUIPanel.Instance.CheckTrophyBtnClick();
        // 75 frames, about 2.5 s, let the panel open before it is looked up.
        GameDriver.Step(75);
        return GameDriver.Open<TrophyPanel>();
    }

    [Fact]
    public void TrophyShowsTheKillsScoresAndBadgeAndClosingGrantsItsReward()
    {
        StartHunt(101);
        EnemyAnimal animal = Animal(0);
        Kill(animal);

        TrophyPanel trophy = OpenTrophy(animal);
        // An open trophy pauses the hunt; closing it returns the state to Live.
        Assert.Equal(GameMgr.State.Pause, GameMgr.Instance.gameState);
        // level 1 of 20: 25; one bullet takes 5 integrity; quick 100; (100 + 95) * 2.5 + 25 = 512: bronze
        Assert.StartsWith("+25", trophy.huntDifficultGradeText.text);
        Assert.Equal("95%", trophy.integrityRungsGradeText.text);
        Assert.Equal("100%", trophy.quickHuntGradeText.text);
        Assert.EndsWith(" 512", trophy.totalScoreText.text);
        Assert.Equal(DataManager.Instance.GetBadgeText(BadgeType.Bronze), trophy.badgeText.text);
        Assert.True(trophy.badgeImage.gameObject.activeSelf);

        trophy.CloseBtnClick();
        GameDriver.Step();
        // Coin 100 and exp 50 match the kill rewards that HuntTests reads from the kill record;
        // they reach the player only when the trophy closes.
        Assert.Equal(100, Player.Coin);
        Assert.Equal(50, Player.Exp);
        Assert.Equal(GameMgr.State.Live, GameMgr.Instance.gameState);
        Assert.False(GameUIPanel.Instance.checkTrophyBtn.gameObject.activeSelf);
        // the corpse sinks for 8 s, then (no respawn in this level) goes back to the pool
        GameDriver.Step(250);
        Assert.False(animal.gameObject.activeSelf);
        Assert.DoesNotContain(animal, AnimalMgr.Instance.GetEnemyAnimalList());
    }

    [Fact]
    public void PauseStopsTheLevelTimerContinueRestartsItAndHomeLeaves()
    {
        StartHunt(101);
        // 30 frames is one second, so the countdown has moved off its starting value.
        GameDriver.Step(30);
        string shown = GameUIPanel.Instance.gameCountDownText.text;

        GameUIPanel.Instance.PauseBtnClick();
        // Three seconds paused leave the shown time unchanged.
        GameDriver.Step(90);
        Assert.Equal(shown, GameUIPanel.Instance.gameCountDownText.text);
        Assert.Equal(GameMgr.State.Pause, GameMgr.Instance.gameState);

        GameDriver.Open<PausePanel>().ContinueBtnClick();
        // 31 frames, just over a second, are enough for the shown second to tick.
        GameDriver.Step(31);
        Assert.NotEqual(shown, GameUIPanel.Instance.gameCountDownText.text);
        Assert.Equal(GameMgr.State.Live, GameMgr.Instance.gameState);

        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step();
        GameDriver.Open<PausePanel>().GoHomeBtnClick();
        // The menu counts as reached only once the loading panel is hidden as well.
        GameDriver.StepUntil(() => GameDriver.Open<MainUIPanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void FreeLevelIsSettledFromThePausePanel()
    {
        StartHunt(108);
        // A free level shows no time limit, and its pause panel replaces going home with settling.
        Assert.Equal("∞", GameUIPanel.Instance.gameCountDownText.text);
        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step();
        PausePanel pause = GameDriver.Open<PausePanel>();
        Assert.False(pause.goHomeBtn.gameObject.activeSelf);
        pause.ContinueBtnClick();
        // its one target killed, a free level goes on
        Kill(Animal(0));
        // The kill alone does not start the conclusion; only the pause panel's conclusion button
        // does.
        Assert.False(GameData.Instance.isConclusion);

        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step();
        GameDriver.Open<PausePanel>().ConclusionBtnClick();
        GameDriver.Step();
        Assert.Equal(PanelType.LevelConclusionPanel, UI.curUIPanelType);

    }

    [Fact]
    public void KillingTheLastTargetUnlocksTheNextLevelAndTheConclusionGrantsTheRewardOnce()
    {
        StartHunt(101);
        Kill(Animal(0));
        // One kill of the level's two targets leaves the next level locked.
        Assert.False(Player.GetLevelIsUnlock(102));
        // about 100 s of the level pass (one second of game time a frame) before the last kill
        Time.timeScale = 30f;
        GameDriver.Step(100);
        Time.timeScale = 1f;
        Kill(Animal(1));
        Assert.True(Player.GetLevelIsUnlock(102));
        Assert.Equal(LevelMissionState.Finish, Player.playerData.levelMissionInfo.missionState);

        // 20 s count-down, then the conclusion with both kills and the first-clear reward
        GameDriver.Step(590);
        // 590 frames are about 19.7 s, so the 20 s count-down has not yet ended; it must end
        // within 20 more frames.
        Assert.Null(GameDriver.Open<LevelConclusionPanel>());
        GameDriver.StepUntil(() => GameDriver.Open<LevelConclusionPanel>() != null, 20);
        LevelConclusionPanel conclusion = GameDriver.Open<LevelConclusionPanel>();
        // Two kills fill toggles 0 and 1, so the third stays hidden.
        Assert.True(conclusion.killListToggles[1].gameObject.activeSelf);
        Assert.False(conclusion.killListToggles[2].gameObject.activeSelf);
        // 1250 is level 101's first-clear coin reward as DataTests reads it.
        Assert.Equal(1250, Player.Coin);
        Assert.Equal(190, Player.Exp);
        Assert.False(Player.GetIsFirstChallenge(101));
        // Roughly 100 s of play reads as one minute and some seconds.
        Assert.StartsWith("01:", conclusion.missionUsedTimeText.text);

        // the double reward by ad adds one more share; closing its tip adds none
        conclusion.GetDoubleRewardClick();
        GameDriver.Step();
        GameDriver.Open<TipsPanel>().SureClick();
        GameDriver.Step();
        Assert.Equal(PanelType.LevelConclusionPanel, UI.curUIPanelType);
        // 2500 is the 1250 reward granted a second time.
        Assert.Equal(2500, Player.Coin);
    }

    [Fact]
    public void RunningOutOfTimeOpensTheLevelEndPanelAndUpgradeWeaponGoesToTheWeaponPanel()
    {
        StartHunt(101);
        // one second of game time a frame
        Time.timeScale = 30f;
        GameDriver.StepUntil(() => GameDriver.Open<LevelEndPanel>() != null, 1300);
        Time.timeScale = 1f;
        Assert.Equal("0:0", GameUIPanel.Instance.gameCountDownText.text);
        // Here the level ends by the timer while the player is still alive.
        Assert.False(FPSController.Instance.isDead);

        GameDriver.Open<LevelEndPanel>().UpgradeWeaponBtnClick();
        GameDriver.StepUntil(() => GameDriver.Open<WeaponPanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
        Assert.Equal(PanelType.WeaponPanel, UI.curUIPanelType);
    }

    [Fact]
    public void DyingOpensTheLevelEndPanelWhoseRestartReplaysTheLevelFromNoKills()
    {
        StartHunt(101);
        // The kill made before dying lets the restart show that kill counts start again from zero.
        Kill(Animal(0));
        for (int i = 0; i < 4; i++)
        {
            // Four attacks with the id "1" are enough to kill the player.
            FPSController.Instance.BeAttack("1");
        }
        // The level end panel opens between 29 and 31 frames after the death, about one second
        // later.
        GameDriver.Step(29);
        Assert.Null(GameDriver.Open<LevelEndPanel>());
        GameDriver.Step(2);
        GameDriver.Open<LevelEndPanel>().RestartBtnClick();
        GameDriver.StepUntil(() => GameDriver.Open<StartGamePanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
        Assert.Equal(0, Player.playerData.levelMissionInfo.targetAnimalParams[0].curKillAnimalCount);
        // The restart respawns all three of level 101's dinosaurs, the killed one included.
        Assert.Equal(3, AnimalMgr.Instance.GetEnemyAnimalList().Count);

        GameDriver.Open<StartGamePanel>().StartGameBtnClick();
        GameDriver.Step();
        Assert.False(FPSController.Instance.isDead);
        // Ending the game directly opens the same panel about a second later.
        GameMgr.Instance.GameEnd();
        GameDriver.Step(31);
        GameDriver.Open<LevelEndPanel>().GoHomeBtnClick();
        GameDriver.StepUntil(() => GameDriver.Open<MainUIPanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void ScoresAreClampedAndFlooredAndTheirWordsChangeAtTheBandEdges()
    {
        DataManager data = DataManager.Instance;
        LocalizationManager words = LocalizationManager.Instance;
        // Integrity grades clamp to 0..100 and drop the fraction, so 89.9 gives 89.
        Assert.Equal(100, data.GetDinosaurIntegrityGrade(120f));
        Assert.Equal(0, data.GetDinosaurIntegrityGrade(-5f));
        Assert.Equal(89, data.GetDinosaurIntegrityGrade(89.9f));
        // Rarity grows 25 per level: 3 of 20 gives 75, and 20 of 20 gives 500.
        Assert.Equal(75, data.GetDinosaurRarityGrade(1, 3));
        Assert.Equal(500, data.GetDinosaurRarityGrade(1, 20));
        // Consistent with the trophy formula: (61 + 88) * 2.5 + 75 = 447.5, floored to 447.
        Assert.Equal(447, data.GetTotalScore(3, 20, 61, 88));
        // Each lower band edge belongs to the higher word: 90 and 95 fall in the upper band, 89.9
        // and 94.9 do not.
        Assert.Equal(words.GetText("完美"), data.GetDinosauriIntegrityText(90f));
        Assert.Equal(words.GetText("优秀"), data.GetDinosauriIntegrityText(89.9f));
        Assert.Equal(words.GetText("瞬间"), data.GetQuickHuntGradeText(95f));
        Assert.Equal(words.GetText("迅速"), data.GetQuickHuntGradeText(94.9f));
        Assert.Equal(words.GetText("较差"), data.GetQuickHuntGradeText(59.9f));
        Assert.Equal(words.GetText("瑕疵"), data.GetDinosaurRarityText(1, 3));
        Assert.Equal(words.GetText("普通"), data.GetDinosaurRarityText(1, 4));
    }

    [Fact]
    public void SlowAndBleedingKillsScoreLessAndTellHowTheyDied()
    {
        StartHunt(101);
        // a tail shot, then 30 s: the quick-hunt score loses a point each 0.5 s after the first 4 s
        EnemyAnimal slow = Animal(0);
        // The tail shot starts the kill timer without killing.
        Shoot<Hit_Tail>(slow);
        // 900 frames are 30 s; 26 s past the first 4 s cost 52 points, leaving about 48.
        GameDriver.Step(900);
        Kill(slow);
        TrophyPanel trophy = OpenTrophy(slow);
        int quick = int.Parse(trophy.quickHuntGradeText.text.TrimEnd('%'));
        Assert.InRange(quick, 45, 55);
        // Two bullets at 5 integrity each leave 90%.
        Assert.Equal("90%", trophy.integrityRungsGradeText.text);
        // (48 + 90) * 2.5 + 25 is about 370, below Bronze's 400 edge, so no badge is shown.
        Assert.False(trophy.badgeImage.gameObject.activeSelf);
        Assert.False(trophy.badgeText.gameObject.activeSelf);
        // The last hit was a body bullet, so that is the reason given.
        Assert.Equal(LocalizationManager.Instance.GetText("DeadReason_KillByBullet_Body"), trophy.hitDesc.text);
        trophy.CloseBtnClick();

        // two tail shots leave 4 hp: the first bleeding tick kills
        EnemyAnimal bleeding = Animal(0) == slow ? Animal(1) : Animal(0);
        Shoot<Hit_Tail>(bleeding);
        Shoot<Hit_Tail>(bleeding);
        Assert.False(bleeding.isDead);
        // 65 frames, just over two seconds, cover the first bleeding tick.
        GameDriver.Step(65);
        Assert.True(bleeding.isDead);
        trophy = OpenTrophy(bleeding);
        Assert.Equal(LocalizationManager.Instance.GetText("DeadReason_KillByBleed"), trophy.hitDesc.text);
        // Index 1 is this second kill's record; index 0 is the slow kill.
        Assert.Equal(DeadType.KillByBleed, GameData.Instance.killAnimalList[1].deadType);
    }
}
