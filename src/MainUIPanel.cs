/*
 * Controls the main menu. Each time the menu opens or is returned to, Show logs a first-run
 * analytics event and plays the home-page ad. It also runs the guide checks, sets the red notice
 * dots from DataManager state and animates the left column in. Buttons open other panels through
 * UIManager. The coin gift plays a rewarded ad within a daily limit and pays 2000 coins when the
 * ad succeeds.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainUIPanel : BasePanel
{
    public static MainUIPanel Instance = null;
    public Button coinGiftBtn;
    public Button shopBtn;
    public GameObject hunterRedPoint;
    public GameObject weaponRedPoint;
    public GameObject missionRedPoint;
    public Transform leftPart;

    public override void Init()
    {
        base.Init();
        if (Instance == null)
        {
            Instance = this;
        }
    }
    public override void Show()
    {
        base.Show();
        if (PlayerData.Instance.playerData.guideInfo.guideId == 0)
        {
            LorbetraSdkUtil.GetInstance().LogEvent("PlayerFirst_UIMain", new System.Collections.Generic.Dictionary<string, string>() { { "state", "1" } });
        }
        AdManager.Instance.PlayerAD(AdType.open_home_page, null);
        GuideEvent.Instance.FirstEnterUISceneCheck();
        GuideEvent.Instance.FirstEnterWeaponPanelCheck();
        GuideEvent.Instance.FirstRewardMissionCheck();
        // The coin gift button is hidden every time the menu shows. The shop button follows the
        // build setting.
        coinGiftBtn.gameObject.SetActive(false);
        shopBtn.gameObject.SetActive(BuildSetting.Instance.shopEnable);
        hunterRedPoint.SetActive(DataManager.Instance.GetIsHaveSkillPoint());
        missionRedPoint.SetActive(DataManager.Instance.GetIsHaveRewardMissionCanGetAward());
        weaponRedPoint.SetActive(DataManager.Instance.GetWeaponRedPointState());
        ShowAnimation();
    }

    private void ShowAnimation()
    {
        // Completing running tweens first means the From tweens below start from the final layout,
        // not a half-animated one.
        leftPart.DOKill(true);
        // The SetRelative From tween starts the column 300 units left of its current x and moves
        // it back in while it grows from zero scale.
        leftPart.DOLocalMoveX(-300f, 1).From().SetRelative().SetEase(Ease.OutExpo);
        leftPart.transform.DOScale(Vector3.zero, 1).From().SetEase(Ease.OutExpo);
    }

    public override void OnResume()
    {
        base.OnResume();
        // Returning to the menu reruns all of Show, including the ad, the guide checks and the
        // red-dot refresh.
        Show();
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.MainUIPanel_Hide, null);
    }

    public void SelectLevelBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.SelectLevelPanel);
    }

    public void HunterBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.HunterPanel);
    }

    public void WeaponBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.WeaponPanel);
    }

    public void MissionBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.RewardMissionPanel);
    }

    public void CoinGiftBtnClick()
    {
        // The ad is offered only while today's count is below the per-type limit. Otherwise a tip
        // panel is shown instead. The analytics event is logged in both cases.
        if (PlayerData.Instance.playerData.adInfo.todayCoinGiftTime < BuildSetting.Instance.giftShowTimeLimitDict[ADGiftType.CoinGift])
        {
            AdManager.Instance.PlayerAD(AdType.coinGift, isSuccess =>
            {
                CoinGiftCallBack(isSuccess);
            });
        }
        else
        {
            TipsPanel.Instance.SetData("提示", "CoinGiftTip", null, null, 0, 0);
            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
        }
        LorbetraSdkUtil.GetInstance().LogEvent("AD_GoldGift", new System.Collections.Generic.Dictionary<string, string>() { { "times", "1" } });
    }

    private void CoinGiftCallBack(bool isSuccess)
    {
        // A failed or skipped ad gives nothing. A success adds 2000 coins, counts one more use for
        // today and shows the reward tip.
        if (isSuccess)
        {
            PlayerData.Instance.Coin += 2000;
            PlayerData.Instance.playerData.adInfo.todayCoinGiftTime++;
            TipsPanel.Instance.SetData("金币礼包", string.Empty, null, null, 2000, 0);
            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
        }
    }

    public void ShopBtnClick()
    {
        UIManager.Instance.ShowPanel(PanelType.ShopPanel);
    }
}
