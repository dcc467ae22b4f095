/*
 * A top bar that shows coins, player level and experience above whichever panel is current. Init
 * subscribes once to the PlayerData coin and experience change events. Show reads the values
 * directly and reparents the bar beside the current panel. The change handlers only act in the
 * scene named "UIScene". They tween from the number currently shown in the text, so the displayed
 * text also serves as the start value. At level 25 or above the bar shows a full-level message and
 * a full fill.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InfoPanel : BasePanel {
    public TextMeshProUGUI coinText;
    public TextMeshProUGUI playerGradeText;
    public TextMeshProUGUI playerExpText;
    public GameObject backBtn;
    public GameObject settingBtn;
    public Image playerIcon;
    public Image expSlider;
    public GameObject longBg;

    public override void Init() {
        base.Init();
        PlayerData.Instance.CoinChangeEvent += CoinChangeEvent;
        PlayerData.Instance.ExpChangeEvent += ExpChangeEvent;
    }

    public override void Show() {
        base.Show();
        coinText.text = PlayerData.Instance.Coin.ToString();
        // The back button and the long background appear only outside the main panel. The settings
        // button appears only on it.
        backBtn.SetActive(UIManager.Instance.curUIPanelType != PanelType.MainUIPanel);
        settingBtn.SetActive(UIManager.Instance.curUIPanelType == PanelType.MainUIPanel);
        longBg.SetActive(UIManager.Instance.curUIPanelType != PanelType.MainUIPanel);
        // The bar takes the same parent as the current panel and becomes the last sibling so it
        // draws on top. The current panel type must be present in panelDict.
        transform.SetParent(UIManager.Instance.panelDict[UIManager.Instance.curUIPanelType].transform.parent);
        transform.SetAsLastSibling();
        if (PlayerData.Instance.PlayerLevel >= 25) {
            playerExpText.text = LocalizationManager.Instance.GetText("已到达满级");
            expSlider.fillAmount = 1f;
            playerGradeText.text = $"{LocalizationManager.Instance.GetText("等级")}：{PlayerData.Instance.PlayerLevel}";
        }
        else {
            playerGradeText.text = $"{LocalizationManager.Instance.GetText("等级")}:{PlayerData.Instance.PlayerLevel}";
            int curExp = PlayerData.Instance.Exp;
            int totalExp = PlayerExpData.Instance.GetLevelNeedExp(PlayerData.Instance.PlayerLevel);
            playerExpText.text = $"{curExp}/{totalExp}";
            // Multiplying by 1f avoids integer division. For example, 30 of 120 experience gives a
            // fill of 0.25 rather than 0.
            expSlider.fillAmount = curExp * 1f / totalExp;
        }
        ShowAnimation();
    }
    void ShowAnimation() {
        transform.DOKill(true);
        transform.DOLocalMoveY(100f, 1f).From().SetRelative(true).SetEase(Ease.OutExpo);
    }
    private void CoinChangeEvent(int coin) {
        if (SceneManager.GetActiveScene().name == "UIScene") {
            // The start value is parsed from the coin text that Show or an earlier tween wrote.
            // The text is then counted up or down to the new total over one second.
            int curNum = int.Parse(coinText.text);
            DOTween.To(() => curNum, (x) => curNum = x, coin, 1f).OnUpdate(() => {
                coinText.text = curNum.ToString();
            });
        }
    }
    private void ExpChangeEvent(int exp) {
        if (SceneManager.GetActiveScene().name == "UIScene") {
            if (PlayerData.Instance.PlayerLevel >= 25) {
                playerExpText.text = LocalizationManager.Instance.GetText("已到达满级");
                expSlider.fillAmount = 1f;
                playerGradeText.text = $"{LocalizationManager.Instance.GetText("等级")}：{PlayerData.Instance.PlayerLevel}";
            }
            else {
                // Takes the number before the "/" that Show or an earlier tween wrote in the
                // "current/total" format.
                string[] texts = playerExpText.text.Split('/');
                int curNum = int.Parse(texts[0]);
                // The amount needed for the current level is read once and shared by both tweens.
                int levelNeedTotalExp = PlayerExpData.Instance.GetLevelNeedExp(PlayerData.Instance.PlayerLevel);
                // Text and bar both tween to exp over the same second.
                DOTween.To(() => curNum, (x) => curNum = x, exp, 1f).OnUpdate(() => {
                    playerExpText.text = $"{curNum}/{levelNeedTotalExp}";
                });
                DOTween.To(() => curNum, (x) => curNum = x, exp, 1f).OnUpdate(() => {
                    expSlider.fillAmount = curNum * 1f / levelNeedTotalExp;
                });
                playerGradeText.text = $"{LocalizationManager.Instance.GetText("等级")}：{PlayerData.Instance.PlayerLevel}";
            }
        }
    }

    public void SettingBtnClick() {
        UIManager.Instance.ShowPanel(PanelType.SettingPanel);
    }

    public void BackBtnClick() {
        UIManager.Instance.HidePanel();
    }
}
