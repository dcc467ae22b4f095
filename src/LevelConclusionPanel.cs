/*
 * Shows the end-of-level results screen. SetData takes the kill records, turns on one kill-list
 * toggle per record, and picks first-clear or replay rewards for the selected level. It fills the
 * score rows from the first record and stores the coin and experience amounts. Show then localizes
 * the labels, formats the mission time, credits the stored rewards to the player and animates the
 * panel and reward counters; OnResume redraws the same content without crediting.
 * ChangeKillListPage swaps the score rows to another record. SetData has to run before Show,
 * because Show reads the rewards and current record that SetData fills.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelConclusionPanel : BasePanel
{
    public Image killListImage;

    public TextMeshProUGUI topTitle;
    public TextMeshProUGUI gradeTitle;
    public TextMeshProUGUI conclusionTitle;
    public TextMeshProUGUI dinosaurName;
    public TextMeshProUGUI killListTitle;
    //难度
    public TextMeshProUGUI huntDifficultName;
    public TextMeshProUGUI huntDifficultText;
    public TextMeshProUGUI huntDifficultGradeText;
    //快速狩猎
    public TextMeshProUGUI quickHuntName;
    public TextMeshProUGUI quickHuntText;
    public TextMeshProUGUI quickHuntGradeText;
    //完整度
    public TextMeshProUGUI integrityRungsName;
    public TextMeshProUGUI integrityRungsText;
    public TextMeshProUGUI integrityRungsGradeText;
    //奖励
    public TextMeshProUGUI coinRewardText;
    public TextMeshProUGUI expRewardText;
    public TextMeshProUGUI totalScoreText;
    //稀有度
    public TextMeshProUGUI badgeText;
    //任务时间
    public TextMeshProUGUI missionUsedTimeText;

    public Image badgeImage;
    public ToggleGroup toggleGroup;

    /// <summary>
    /// Starts at 0 to match the first record that SetData displays, so ChangeKillListPage(0) does
    /// nothing until another page has been chosen.
    /// </summary>
    private int curListPageID = 0;

    /// <summary>
    /// Set from outside before Show or OnResume, which format it as minutes and seconds.
    /// </summary>
    public double missionUsedTimeSeconds = 0;

    private List<KillAnimalRecord> trophyParams = new List<KillAnimalRecord>();
    public List<Toggle> killListToggles = new List<Toggle>();
    //画图上的战利品SoltID
    private int animalID = 0;

    /// <summary>
    /// Last record passed to SetKillRecordData; Show and OnResume hand it back to UIModelController
    /// with animalID so the same model stays selected.
    /// </summary>
    private KillAnimalRecord curRecord;

    /// <summary>
    /// Filled by SetLevelData. Show adds the pair to the player once, a successful double-reward ad
    /// adds them once more, and ShowAnimation counts up to them.
    /// </summary>
    private int rewardExp;
    private int rewardCoin;
    /// <summary>
    /// Only the first panel to run Init is stored here; any later instance leaves it unchanged.
    /// </summary>
    public static LevelConclusionPanel Instance = null;
    //奖励按钮
    public Button doubleRewardBtn;
    //继续按钮
    public Button continueBtn;
    public TextMeshProUGUI doubleRewardBtnText;
    public LevelRewardParam curLevelRewardParam;


    #region 勿动
    [Header("动画")]
    public Transform bottomPart, rightPart;
    #endregion

    /// <summary>
    /// Tween targets that hold the in-between counter values written to the reward texts on each
    /// update.
    /// </summary>
    private int coinAnimTemp;
    private int expAnimTemp;

    public override void Init()
    {
        base.Init();
        if (Instance == null)
            Instance = this;

        // All toggles start hidden, so SetData only has to switch on the ones that have a record.
        HideAllKillToggle();
    }

    public override void Show()
    {
        base.Show();
        topTitle.text = LocalizationManager.Instance.GetText("结算");
        gradeTitle.text = LocalizationManager.Instance.GetText("评分");
        conclusionTitle.text = LocalizationManager.Instance.GetText("关卡结算");
        killListTitle.text = LocalizationManager.Instance.GetText("击杀列表");

        huntDifficultName.text = LocalizationManager.Instance.GetText("稀有度");
        quickHuntName.text = LocalizationManager.Instance.GetText("快速狩猎");
        integrityRungsName.text = LocalizationManager.Instance.GetText("完整度");
        doubleRewardBtnText.text = LocalizationManager.Instance.GetText("双倍领取");

        // Minutes wrap at each hour and whole minutes and seconds are shown: 3725.4 s shows as
        // 02:05.
        missionUsedTimeText.text = StringUtils
            .Format("{0}:{1}", ((int)(missionUsedTimeSeconds % 3600 / 60)).ToString("00"), ((int)(missionUsedTimeSeconds % 60)).ToString("00"));
        UIModelController.Instance.SelectAnimal(animalID, curRecord);
        // Rewards are credited on each Show call; OnResume does not do this, so returning to the
        // panel adds nothing.
        PlayerData.Instance.Exp += rewardExp;
        PlayerData.Instance.Coin += rewardCoin;
        //引导流程
        GuideEvent.Instance.BattleGuideOver();
        // 双倍领取按钮 广告标志 是否显示
        doubleRewardBtn.gameObject.SetActive(BuildSetting.Instance.IsShowAds);
        // The ad icon child follows IsShowAdsIcon, and the label is pushed 32 units right when the
        // icon is visible or centred when it is not.
        doubleRewardBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        doubleRewardBtn.transform.Find("Text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(32f, 0f) : Vector2.zero;
        // With ads on, the continue button is hidden and a 3-second timer task switches it back
        // on.
        if (BuildSetting.Instance.IsShowAds) {
            // 关闭继续按钮
            continueBtn.gameObject.SetActive(false);
            // 3秒后显示继续按钮
            TimeManager.Instance.AddTimeTask(3f, false, () => continueBtn.gameObject.SetActive(true));
        }
        ShowAnimation();
        // Sound paused here is resumed in Hide.
        AudioManager.Instance.PauseSound();
        // 广告 结算界面打开
        AdManager.Instance.PlayerAD(AdType.open_settlement_page, null);

        LorbetraSdkUtil.GetInstance().LogEvent("UI_Settlement", new Dictionary<string, string> { { "levelID", PlayerData.Instance.CurSelectLevelId.ToString() } });
    }


    private void ShowAnimation()
    {
        // DOKill(true) completes any running tween first, so the relative From offset starts from
        // the resting position and not from a mid-slide one. The part then slides in from 1000
        // units to the right.
        rightPart.DOKill(true);
        rightPart.DOLocalMoveX(1000, .8f, false).From().SetRelative(true).SetEase(Ease.OutExpo);
        bottomPart.DOKill(true);
        bottomPart.DOLocalMoveY(-500, .8f, false).From().SetRelative(true).SetEase(Ease.OutExpo);

        #region 奖励金币
        coinAnimTemp = 0;
        // Reset to zero so the counter starts from 0 even though SetLevelData already wrote the
        // full amount.
        coinRewardText.text = "0";

        // Killing by id stops a count from an earlier show, so two tweens never write the same
        // text at once.
        DOTween.Kill("rewardCoin");
        // After a 1-second delay the integer counts from 0 up to rewardCoin over 1 second, and
        // each update copies it into the text.
        DOTween.To(() => coinAnimTemp, x => coinAnimTemp = x, rewardCoin, 1).SetId("rewardCoin").SetDelay(1).OnUpdate(
        () =>
        {
            coinRewardText.text = coinAnimTemp.ToString();
        });
        #endregion

        #region 奖励经验
        expAnimTemp = 0;
        expRewardText.text = "0";

        DOTween.Kill("rewardExp");
        DOTween.To(() => expAnimTemp, x => expAnimTemp = x, rewardExp, 1).SetId("rewardExp").SetDelay(1).OnUpdate(
        () =>
        {
            expRewardText.text = expAnimTemp.ToString();
        });
        #endregion
    }

    public override void OnResume()
    {
        base.OnResume();
        topTitle.text = LocalizationManager.Instance.GetText("结算");
        gradeTitle.text = LocalizationManager.Instance.GetText("评分");
        conclusionTitle.text = LocalizationManager.Instance.GetText("关卡结算");
        killListTitle.text = LocalizationManager.Instance.GetText("击杀列表");

        huntDifficultName.text = LocalizationManager.Instance.GetText("稀有度");
        quickHuntName.text = LocalizationManager.Instance.GetText("快速狩猎");
        integrityRungsName.text = LocalizationManager.Instance.GetText("完整度");
        // A non-interactable button means the double reward was already claimed, so the label
        // reads as claimed.
        doubleRewardBtnText.text = LocalizationManager.Instance.GetText(doubleRewardBtn.interactable ? "双倍领取" : "已领取");

        missionUsedTimeText.text = StringUtils
            .Format("{0}:{1}", ((int)(missionUsedTimeSeconds % 3600 / 60)).ToString("00"), ((int)(missionUsedTimeSeconds % 60)).ToString("00"));
        UIModelController.Instance.SelectAnimal(animalID, curRecord);
        //引导流程
        GuideEvent.Instance.BattleGuideOver();
        // 双倍领取按钮 广告标志 是否显示
        doubleRewardBtn.gameObject.SetActive(BuildSetting.Instance.IsShowAds);
        doubleRewardBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        doubleRewardBtn.transform.Find("Text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(32f, 0f): Vector2.zero;
        if (BuildSetting.Instance.IsShowAds) {
            // 关闭继续按钮
            continueBtn.gameObject.SetActive(false);
            // 3秒后显示继续按钮
            TimeManager.Instance.AddTimeTask(3f, false, () => continueBtn.gameObject.SetActive(true));
        }
        ShowAnimation();
        AudioManager.Instance.PauseSound();
    }

    public override void Hide()
    {
        base.Hide();
        // Undoes the PauseSound call made in Show or OnResume.
        AudioManager.Instance.UnPauseSound();

        AdManager.Instance.PlayerAD(AdType.LevelConclusionPanel_Hide, null);
    }

    public void SetData(List<KillAnimalRecord> trophyParams)
    {
        this.trophyParams = trophyParams;

        // The list background is 100 units tall for one entry plus 75 for each extra one, so 3
        // records give 250. The method expects at least one record, since index 0 is read below.
        killListImage.rectTransform().sizeDelta = new Vector2(killListImage.rectTransform().sizeDelta.x, (100 + (trophyParams.Count - 1) * 75));
        // Toggles match records by position, so killListToggles needs at least as many entries as
        // trophyParams.
        for (int i = 0; i < trophyParams.Count; ++i)
        {
            killListToggles[i].gameObject.SetActive(true);
        }

        // First-time clears of the selected level use the first-reward table, and replays use the
        // replay table.
        if (PlayerData.Instance.GetIsFirstChallenge(PlayerData.Instance.CurSelectLevelId))
        {
            curLevelRewardParam = LevelUIData.Instance.GetFirstRewardParam(PlayerData.Instance.CurSelectLevelId);
        }
        else
        {
            curLevelRewardParam = LevelUIData.Instance.GetReplayRewardParam(PlayerData.Instance.CurSelectLevelId);
        }

        SetKillRecordData(trophyParams[0]);
        SetLevelData(curLevelRewardParam);

        // Marks the first entry as selected, matching the record just shown.
        killListToggles[0].isOn = true;
    }

    /// <summary>
    ///  设置关卡部分数据
    /// </summary>
    private void SetLevelData(LevelRewardParam levelRewardParam)
    {
        // Stored for crediting and animation in Show. The texts set below are reset to 0 by
        // ShowAnimation.
        rewardCoin = levelRewardParam.coinReward;
        rewardExp = levelRewardParam.expReward;

        coinRewardText.text = levelRewardParam.coinReward.ToString();
        expRewardText.text = levelRewardParam.expReward.ToString();
    }

    /// <summary>
    ///  根据击杀记录设置数据
    /// </summary>
    private void SetKillRecordData(KillAnimalRecord param)
    {
        animalID = param.animalId;
        // The rarity score is only displayed; the total score below is built from the animal level
        // and max level instead.
        var rarityScore = DataManager.Instance.GetDinosaurRarityGrade(param.animalId, param.animalLv);
        var integrityScore = DataManager.Instance.GetDinosaurIntegrityGrade(param.IntegrityRungs);

        // Rounded down before display and scoring, so 87.9 shows as "87%". The descriptive text
        // below still gets the unrounded grade.
        var quickHuntScore = Mathf.FloorToInt(param.quickHuntGrade);
        //最大等级
        var maxLevel = EnemyAnimalData.Instance.GetMaxLevel(param.animalId.ToString());

        // The total combines the animal's level relative to its max level with the quick-hunt and
        // integrity scores.
        var totalScore = DataManager.Instance.GetTotalScore(param.animalLv, maxLevel, quickHuntScore, integrityScore);
        // The badge tier comes from the total. BadgeType.None hides both the badge image and its
        // text.
        BadgeType badgeType = DataManager.Instance.GetBadgeType(totalScore);

        dinosaurName.text = LocalizationManager
            .Instance.GetText(EnemyAnimalData.Instance.GetName(param.animalId.ToString()));

        huntDifficultText.text = DataManager.Instance.GetDinosaurRarityText(param.animalId, param.animalLv);
        huntDifficultGradeText.text = rarityScore.ToString() + LocalizationManager.Instance.GetText("分");

        integrityRungsText.text = DataManager.Instance.GetDinosauriIntegrityText(param.IntegrityRungs);
        integrityRungsGradeText.text = integrityScore.ToString() + "%";

        quickHuntGradeText.text = quickHuntScore.ToString() + "%";
        quickHuntText.text = DataManager.Instance.GetQuickHuntGradeText(param.quickHuntGrade);

        totalScoreText.text = StringUtils.Format("{0}    {1}",
             LocalizationManager.Instance.GetText("总评分"), totalScore);

        if (badgeType != BadgeType.None)
        {
            badgeImage.sprite = DataManager.Instance.GetBadgeSprite(badgeType);
            badgeText.text = DataManager.Instance.GetBadgeText(badgeType);
            badgeImage.gameObject.SetActive(true);
            badgeText.gameObject.SetActive(true);
        }
        else
        {
            badgeImage.gameObject.SetActive(false);
            badgeText.gameObject.SetActive(false);
        }
        // Remembered so Show and OnResume can reselect this record's model.
        curRecord = param;
        UIModelController.Instance.SelectAnimal(animalID, param);
    }

    /// <summary>
    /// pageID indexes trophyParams the same way the toggles do. Picking the page already shown does
    /// nothing.
    /// </summary>
    public void ChangeKillListPage(int pageID) {
        if (curListPageID != pageID) {
            curListPageID = pageID;
            SetKillRecordData(trophyParams[pageID]);
        }
    }

    /// <summary>
    /// 隐藏击杀列表的所有按钮
    /// </summary>
    private void HideAllKillToggle()
    {
        for (int i = 0; i < killListToggles.Count; ++i)
        {
            killListToggles[i].gameObject.SetActive(false);
        }
    }

    /// <summary>
    ///  继续按钮点击
    /// </summary>
    public void ContinueBtnClick()
    {
        // The guide flag decides which panel is stored as ReturnShowPanel before UIScene loads:
        // SelectLevelPanel when set, None otherwise.
        if (PlayerData.Instance.playerData.guideInfo.firstEnterRewardMissionPanel)
        {
            //返回选中进入的任务奖励界面
            PublicSceneObj.Instance.ReturnShowPanel = PanelType.SelectLevelPanel;
        }
        else
        {
            PublicSceneObj.Instance.ReturnShowPanel = PanelType.None;
        }
        Debug.Log(PublicSceneObj.Instance.ReturnShowPanel);
        PublicSceneObj.Instance.LoadScene(SceneType.UIScene);
    }


    /// <summary>
    ///  双倍领取开始
    /// </summary>
    public void GetDoubleRewardClick()
    {
        // The result arrives through the callback. The analytics event below is logged when the ad
        // is requested, whatever the outcome.
        AdManager.Instance.PlayerAD(AdType.click_double_reward,
            isSuccess =>
            {
                DoubleRewardCallBack(isSuccess);
            }
        );
        LorbetraSdkUtil.GetInstance().LogEvent("AD_DoubleAward", new Dictionary<string, string> { { "times", "1" } });
    }


    private void DoubleRewardCallBack(bool isSuccess)
    {
        // On failure nothing changes, so the button stays enabled and can be pressed again.
        if (isSuccess)
        {

            doubleRewardBtn.interactable = false;
            doubleRewardBtn.GetComponent<Image>().sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-hui");
            doubleRewardBtnText.text = LocalizationManager.Instance.GetText("已领取");
            // The tip shows double the amounts: Show already credited one set and this adds the
            // second, so 100 base coins show as 200.
            TipsPanel.Instance.SetData("领取奖励", string.Empty,
                null, null, rewardCoin * 2, rewardExp * 2);
            PlayerData.Instance.Exp += rewardExp;
            PlayerData.Instance.Coin += rewardCoin;

            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
        }
    }
}
