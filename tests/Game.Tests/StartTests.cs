using Xunit;

public class StartTests : EngineTest
{
    [Fact]
    public void StartReachesTheMainMenuWithTheSavesCoinsAndLevel()
    {
        SingletonBase<PlayerData>.Instance.Coin = 4321;
        SingletonBase<PlayerData>.Instance.SaveData();
        ResetPlainSingletons();

        GameDriver.StartToMainMenu();

        InfoPanel info = GameDriver.Open<InfoPanel>();
        Assert.Equal(PanelType.MainUIPanel, MonoSingletonBase<UIManager>.Instance.curUIPanelType);
        Assert.Equal("4321", info.coinText.text);
        Assert.Contains(SingletonBase<PlayerData>.Instance.PlayerLevel.ToString(), info.playerGradeText.text);
    }
}
