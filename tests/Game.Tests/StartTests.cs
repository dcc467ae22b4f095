/*
 * Drives the game from a seeded save to the main menu and checks the header panel and red-point
 * badges against that save, then checks that the menu header tracks later coin and experience
 * changes.
 */
using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void StartReachesTheMainMenuWithTheSavesCoinsAndLevel()
    {
        PlayerData save = PlayerData.Instance;
        save.Coin = 4321;
        save.PlayerLevel = 3;
        save.Exp = 120;
        for (int i = 0; i < 3; i++) save.AddSkillPoint(12);
        save.GetNewRewardMission(1, 1).curKillCount = 3;
        save.SaveData();
        // Clearing the in-memory singletons after saving makes the start rebuild its state from
        // the stored save.
        ResetPlainSingletons();

        MainUIPanel main = GameDriver.StartToMainMenu();

        InfoPanel info = GameDriver.Open<InfoPanel>();
        Assert.Equal(PanelType.MainUIPanel, UIManager.Instance.curUIPanelType);
        Assert.Equal("4321", info.coinText.text);
        Assert.Equal("等级:3", info.playerGradeText.text);
        Assert.Equal("120/400", info.playerExpText.text);
        // Skill points all spent, a bounty ready to claim, guns affordable and not yet seen.
        Assert.False(main.hunterRedPoint.activeSelf);
        Assert.True(main.missionRedPoint.activeSelf);
        Assert.True(main.weaponRedPoint.activeSelf);
        Assert.True(main.shopBtn.gameObject.activeSelf);
        // The first start unlocks the first level and gives the first gun.
        Assert.True(PlayerData.Instance.GetLevelIsUnlock(101));
        Assert.True(PlayerData.Instance.GetGunIsBuy(11));

        // The menu is shown again so the shop button is re-evaluated with the flag off, and the
        // finally block restores the flag for later tests.
        BuildSetting.Instance.shopEnable = false;
        try
        {
            UIManager.Instance.ShowPanel(PanelType.MainUIPanel);
            Assert.False(main.shopBtn.gameObject.activeSelf);
        }
        finally
        {
            BuildSetting.Instance.shopEnable = true;
        }
    }

    [Fact]
    public void TheHeaderFollowsCoinAndExpChangesOnTheMenu()
    {
        GameDriver.StartToMainMenu();
        InfoPanel info = GameDriver.Open<InfoPanel>();

        PlayerData.Instance.Coin += 150;
        PlayerData.Instance.Exp += 550;
        // Forty engine steps give the header time to pick up the changed values.
        GameDriver.Step(40);

        Assert.Equal("150", info.coinText.text);
        Assert.Equal("等级：3", info.playerGradeText.text);
        Assert.Equal("50/400", info.playerExpText.text);
    }
}
