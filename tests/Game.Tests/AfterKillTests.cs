using System;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class AfterKillTests : EngineTest
{
    private readonly ITestOutputHelper output;
    public AfterKillTests(ITestOutputHelper output) { this.output = output; }

    static void Kill(EnemyAnimal animal)
    {
        AS_BulletHiter part = animal.GetComponentsInChildren<AS_BulletHiter>().Length > 0 ? animal.GetComponentsInChildren<AS_BulletHiter>()[0] : null;
        if (part == null)
        {
            part = new GameObject("Hit_Body").AddComponent<Hit_Body>();
            part.transform.SetParent(animal.transform);
            part.m_Animal = animal;
            part.Init();
        }
        AS_Bullet bullet = new GameObject("Bullet").AddComponent<AS_Bullet>();
        bullet.gunData = SingletonBase<GunData>.Instance.GetGunDataParam(11);
        while (!animal.isDead)
        {
            bullet.isFirstHitAnimal = true;
            part.OnHit(new RaycastHit(), bullet);
        }
    }

    [Fact]
    public void Explore()
    {
        SingletonBase<PlayerData>.Instance.SetGuideActive(false);
        SingletonBase<PlayerData>.Instance.UnlockLevel(108);
        SingletonBase<PlayerData>.Instance.SaveData();
        ResetPlainSingletons();
        GameDriver.StartToMainMenu();
        GameDriver.EnterLevel(101).StartGameBtnClick();
        GameDriver.Step(35);
        string t0 = GameUIPanel.Instance.gameCountDownText.text;
        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step(65);
        PausePanel p = GameDriver.Open<PausePanel>();
        output.WriteLine("paused " + t0 + " -> " + GameUIPanel.Instance.gameCountDownText.text + " state " + GameMgr.Instance.gameState + " home " + p.goHomeBtn.gameObject.activeSelf + " concl " + p.conclusionBtn.gameObject.activeSelf);
        p.soundSlider.value = 0.3f; p.OnSoundSliderValueChange(0);
        p.OnSensitiveValueChange(2f);
        p.ContinueBtnClick();
        GameDriver.Step(31);
        output.WriteLine("resumed " + GameUIPanel.Instance.gameCountDownText.text + " state " + GameMgr.Instance.gameState + " vol " + SingletonBase<SettingData>.Instance.settingData.soundVol + " sens " + SingletonBase<SettingData>.Instance.Sensitive);
        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step(1);
        GameDriver.Open<PausePanel>().GoHomeBtnClick();
        GameDriver.StepUntil(() => GameDriver.Open<MainUIPanel>() != null && !LoadingPanel.Instance.gameObject.activeSelf);
        output.WriteLine("home " + MonoSingletonBase<UIManager>.Instance.curUIPanelType + " scene " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        GameDriver.EnterLevel(108).StartGameBtnClick();
        GameDriver.Step(5);
        output.WriteLine("free text " + GameUIPanel.Instance.gameCountDownText.text + " animals " + MonoSingletonBase<AnimalMgr>.Instance.GetEnemyAnimalList().Count);
        Kill(MonoSingletonBase<AnimalMgr>.Instance.GetEnemyAnimalList()[0]);
        int coin = PlayerData.Instance.Coin;
        GameUIPanel.Instance.PauseBtnClick();
        GameDriver.Step(1);
        p = GameDriver.Open<PausePanel>();
        output.WriteLine("free home " + p.goHomeBtn.gameObject.activeSelf + " concl " + p.conclusionBtn.gameObject.activeSelf);
        p.ConclusionBtnClick();
        GameDriver.Step(2);
        output.WriteLine("top " + MonoSingletonBase<UIManager>.Instance.curUIPanelType + " coin " + coin + "->" + PlayerData.Instance.Coin);
    }
}
