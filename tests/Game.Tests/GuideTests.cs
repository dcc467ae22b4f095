using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class GuideTests : EngineTest
{
    private readonly ITestOutputHelper output;
    public GuideTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Explore()
    {
        PlayerData.Instance.playerData.guideInfo.firstEnterGame = true;
        PlayerData.Instance.Exp += 2000;
        PlayerData.Instance.Coin = 100000;
        PlayerData.Instance.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GuidePanel guide = GameDriver.Open<GuidePanel>();
        output.WriteLine("lv " + PlayerData.Instance.PlayerLevel + " guide " + guide?.curGuideId);
        for (int i = 0; i < 12 && guide.gameObject.activeSelf; i++)
        {
            guide.BgBtnClick();
            GameDriver.Step(3);
            output.WriteLine("guide " + guide.curGuideId + " open " + guide.gameObject.activeSelf + " top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType);
        }
        output.WriteLine("equipped " + string.Join(",", PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList) + " weaponDone " + PlayerData.Instance.playerData.guideInfo.firstEnterWeaponPanel + " coin " + PlayerData.Instance.Coin);
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        GameDriver.Step(3);
        output.WriteLine("top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType + " guide " + guide.curGuideId + " open " + guide.gameObject.activeSelf);
        for (int i = 0; i < 12 && guide.gameObject.activeSelf; i++)
        {
            guide.BgBtnClick();
            GameDriver.Step(3);
            output.WriteLine("guide " + guide.curGuideId + " open " + guide.gameObject.activeSelf + " top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType);
        }
        output.WriteLine("equipped " + string.Join(",", PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList) + " weaponDone " + PlayerData.Instance.playerData.guideInfo.firstEnterWeaponPanel + " coin " + PlayerData.Instance.Coin + " has31 " + PlayerData.Instance.GetGunIsBuy(31));output.WriteLine("mission done " + PlayerData.Instance.playerData.guideInfo.firstEnterRewardMissionPanel);
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        GameDriver.Step(3);
        GameDriver.Open<MainUIPanel>().HunterBtnClick();
        GameDriver.Step(3);
        output.WriteLine("top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType + " guide " + guide.curGuideId + " open " + guide.gameObject.activeSelf);
        for (int i = 0; i < 12 && guide.gameObject.activeSelf; i++)
        {
            guide.BgBtnClick();
            GameDriver.Step(3);
            output.WriteLine("guide " + guide.curGuideId + " open " + guide.gameObject.activeSelf + " top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType);
        }
        output.WriteLine("hunter done " + PlayerData.Instance.playerData.guideInfo.firstEnterHunterPanel);
    }
}
