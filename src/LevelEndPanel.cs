/*
 * Pauses the game and requests a banner ad when the level-end panel is shown. Three button
 * handlers leave the level, each logging "Ui_Jump" with state 1, 2 or 3. Upgrade reloads the UI
 * scene with WeaponPanel as the return panel, restart goes through RestartGame, and home reloads
 * the UI scene.
 */
using UnityEngine;

public class LevelEndPanel : BasePanel
{
    public override void Init()
    {
        base.Init();
    }

    public override void Show()
    {
        base.Show();

        // 游戏暂停  
        GameMgr.Instance.GamePause();
        AdManager.Instance.PlayerAD(AdType.levelEnd_Banner, null);
    }

    //升级武器按钮点击
    public void UpgradeWeaponBtnClick()
    {
        //界面返回设置
        PublicSceneObj.Instance.ReturnShowPanel = PanelType.WeaponPanel;

        Debug.Log("设置返回界面 - " + PublicSceneObj.Instance.ReturnShowPanel);
        PublicSceneObj.Instance.LoadScene(SceneType.UIScene);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Jump", new System.Collections.Generic.Dictionary<string, string> { { "state", "1" } });
    }

    //重新开始
    public void RestartBtnClick()
    {
        PublicSceneObj.Instance.RestartGame();
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Jump", new System.Collections.Generic.Dictionary<string, string> { { "state", "2" } });
    }

    //前往主页
    public void GoHomeBtnClick()
    {
        // ReturnShowPanel is not set here, so it keeps whatever value it last held.
        PublicSceneObj.Instance.LoadScene(SceneType.UIScene);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Jump", new System.Collections.Generic.Dictionary<string, string> { { "state", "3" } });
    }
}
