/*
 * Drives one reward-mission slot, identified by itemID, through states read from PlayerData: Lock
 * until the player level reaches unlockLevel, UnderWay with kill progress and rewards, and
 * CountDown after a reward is claimed. Init loads or starts the slot's mission, and each path that
 * draws a mission scales its coin reward by a skill bonus. SetInfomationShow renders whatever
 * state it is given. In CountDown a TimeManager task calls RefreshCountDown until the timer ends
 * and a new mission is drawn, and Hide removes that task. Ad results gate refreshing a mission and
 * skipping the cooldown.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class RewardMissionItem : BaseItem
{
    private MissionState curMissionState;
    /// <summary>
    /// Player level needed to unlock this slot; it is also shown in the Lock message.
    /// </summary>
    private int unlockLevel;
    /// <summary>
    /// 是否解锁
    /// </summary>
    private bool isUnlock;
    public RewardMissionInfoParam infoParam;
    private RewardMissionParam rewardMissionParam;

    public GameObject MissionInfo;
    public GameObject MissionLockInfo;
    public GameObject MissionAccomplishInfo;

    [Header("任务信息")]
    public Transform coin;
    [Header("任务信息")]
    public Transform jewel;

    /// <summary>
    /// Remaining cooldown in milliseconds. SetInfomationShow sets it from the stored end timestamp,
    /// and each RefreshCountDown call lowers it by 1000.
    /// </summary>
    private double countDownMilliseconds = 0;
    /// <summary>
    /// Handle of the TimeManager task that ticks the countdown; it is set to -1 once the task is
    /// removed.
    /// </summary>
    private int timeID;
    public TextMeshProUGUI countDownText;
    public Button getNewMissionBtn;
    public Button refreshMissionBtn;
    public Button getRewardBtn;
    /// <summary>
    /// Slot number, which the panel assigns as 1 to 3. It is the PlayerData key for this slot and
    /// is also shown as the title number.
    /// </summary>
    private int itemID = -1;

    /// <summary>
    /// An UnderWay slot reloads its saved mission. An unlocked slot still in Lock starts a random
    /// new one, with null passed as the previous mission. A locked slot or one in CountDown keeps
    /// whatever rewardMissionParam already holds.
    /// </summary>
    public void Init(int itemID, int unlockLevel)
    {
        this.itemID = itemID;
        infoParam = PlayerData.Instance.GetRewardMissionInfoParam(itemID);
        int curLevel = PlayerData.Instance.PlayerLevel;
        this.unlockLevel = unlockLevel;
        // Example: slot 2 with unlockLevel 7 unlocks at player level 7 or above.
        isUnlock = curLevel >= unlockLevel;

        if (infoParam.missionState == MissionState.UnderWay)
        {
            rewardMissionParam = RewardMissionData.Instance.GetMissionParam(infoParam.missionID);
        }
        else
        {
            if (isUnlock == true && infoParam.missionState == MissionState.Lock)
            {//开始任务
                rewardMissionParam = RewardMissionData.Instance.GetCurRandomMissionParam(null);
                infoParam = PlayerData.Instance.GetNewRewardMission(this.itemID, rewardMissionParam.missionID);
            }
        }

        if (rewardMissionParam != null)
        {
            int point = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddMissionAward);
            // Each skill point adds 10% to coin rewards only. Two points give 1.2, so 50 coins
            // become 60; the int cast truncates, so 45 × 1.1 = 49.5 becomes 49.
            float awardScale = 1f + point * 0.1f;
            for (int i = 0; i < rewardMissionParam.rewardPropParams.Length; i++)
            {
                if (rewardMissionParam.rewardPropParams[i].propID == (int)PropType.Coin)
                {
                    rewardMissionParam.rewardPropParams[i].propCount = (int)(rewardMissionParam.rewardPropParams[i].propCount * awardScale);
                }
            }
        }

        SetInfomationShow(infoParam);
    }

    public void Update()
    {

    }

    public void Hide()
    {
        // Only the CountDown state registers a tick task, so only then is it removed.
        if (infoParam.missionState == MissionState.CountDown)
        {
            TimeManager.Instance.RemoveTimeTask(timeID);
        }
    }

    /// <summary>
    /// Stores and renders infoParam. Titles and rewards are read from rewardMissionParam, so that
    /// field must already hold the matching mission when this is called.
    /// </summary>
    public void SetInfomationShow(RewardMissionInfoParam infoParam)
    {
        this.infoParam = infoParam;
        //标题处
        if (infoParam.missionID == 0)
        {
            // Mission ID 0 shows a generic localized title instead of a mission name.
            transform.Find("TitleBG/Title").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText("任务");
        }
        else
        {
            transform.Find("TitleBG/Title").GetComponent<TextMeshProUGUI>().text = rewardMissionParam.missionName;
        }
        transform.Find("TitleBG/TitleNum").GetComponent<TextMeshProUGUI>().text = itemID.ToString();



        switch (infoParam.missionState)
        {
            case MissionState.UnderWay:
                // Progress shows current kills over the target, with the count coloured and the
                // target in a smaller size.
                transform.Find("MissionInfo/TargetNum").GetComponent<TextMeshProUGUI>().text = $"<color=yellow>{infoParam.curKillCount}</color><size=30>/{rewardMissionParam.targetDinosaurCount}</size>";
                transform.Find("MissionInfo/MissionBG/MissionDesc").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText($"RewardMissionDesc_{infoParam.missionID}");
                transform.Find("MissionInfo/MissionBG/RewardTitle").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText("任务奖励");
                // With two or more reward entries, the first fills the coin slot and the second
                // fills the jewel slot; with one entry only the coin slot is shown.
                if (rewardMissionParam.rewardPropParams.Length > 1)
                {
                    coin.gameObject.SetActive(true);
                    jewel.gameObject.SetActive(true);
                    coin.Find("num").GetComponent<TextMeshProUGUI>().text = rewardMissionParam.rewardPropParams[0].propCount.ToString();
                    jewel.Find("num").GetComponent<TextMeshProUGUI>().text = rewardMissionParam.rewardPropParams[1].propCount.ToString();
                }
                else
                {
                    coin.gameObject.SetActive(true);
                    jewel.gameObject.SetActive(false);
                    coin.Find("num").GetComponent<TextMeshProUGUI>().text = rewardMissionParam.rewardPropParams[0].propCount.ToString();
                }
                transform.Find("MissionInfo/AnimalIcon").GetComponent<Image>().sprite = rewardMissionParam.dinosaurIcon;
                transform.Find("MissionInfo/AnimalIcon").GetComponent<Image>().SetNativeSize();
                //领奖按钮
                bool canGetReward = infoParam.curKillCount >= rewardMissionParam.targetDinosaurCount;

                // The refresh and reward buttons exclude each other: once kills reach the target,
                // only the reward button shows.
                refreshMissionBtn.gameObject.SetActive(!canGetReward);
                refreshMissionBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
                // The label shifts right only when the ad icon is shown, leaving room for it.
                refreshMissionBtn.transform.Find("Text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(22.6f, 0) : new Vector2(0, 0);

                getRewardBtn.gameObject.SetActive(canGetReward);
                refreshMissionBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText("刷新任务"); ;
                getRewardBtn.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText("领取奖励"); ;

                break;
            case MissionState.CountDown:
                // Any earlier tick task is removed before a new one may be added below.
                TimeManager.Instance.RemoveTimeTask(timeID);
                timeID = -1;
                transform.Find("MissionAccomplishInfo/Title").GetComponent<TextMeshProUGUI>().text = string.Format(LocalizationManager.Instance.GetText("任务x已完成"), itemID);
                transform.Find("MissionAccomplishInfo/Button/Text").GetComponent<TextMeshProUGUI>().text = LocalizationManager.Instance.GetText("立即领取");
                DateTime dtNow = DateTime.Now;
                // The stored end time is a numeric timestamp string, and the remaining span is its
                // distance from the local clock.
                DateTime dtEnd = Util.TimeStamp2DateTime(double.Parse(infoParam.countDownTimeStamp));
                TimeSpan ts = dtEnd - dtNow;
                countDownMilliseconds = ts.TotalMilliseconds;
                // Minutes and seconds are shown without zero padding, so 2 min 5 s reads "2:5".
                countDownText.text = $"{ts.Minutes}:{ts.Seconds}";

                // An already expired cooldown draws a new mission at once instead of starting a
                // tick.
                if (countDownMilliseconds < 0)
                {
                    TimeCountDownToGetNewMission();
                }
                else
                {
                    // RefreshCountDown subtracts 1000 ms per call, so each call of this task
                    // counts as one second.
                    timeID = TimeManager.Instance.AddTimeTask(1, true, () =>
                    {
                        RefreshCountDown();
                    });
                }
                // The skip-cooldown button appears only when ads are enabled in the build setting.
                getNewMissionBtn.gameObject.SetActive(BuildSetting.Instance.IsShowAds);
                getNewMissionBtn.transform.Find("icon").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
                getNewMissionBtn.transform.Find("Text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(27.47f, 0) : new Vector2(0, 0);
                break;
            case MissionState.Lock:
                transform.Find("MissionLockInfo/Text").GetComponent<TextMeshProUGUI>().text = string.Format(LocalizationManager.Instance.GetText("任务xx级解锁"), unlockLevel);
                break;
        }



        // Each of the three info groups is shown only for its own state.
        MissionInfo.SetActive(infoParam.missionState == MissionState.UnderWay);
        MissionLockInfo.SetActive(infoParam.missionState == MissionState.Lock);
        MissionAccomplishInfo.SetActive(infoParam.missionState == MissionState.CountDown);
    }

    /// <summary>
    /// Trace: 95,000 ms left becomes 94,000, which splits into 0 h, 1 min, 34 s and shows as the
    /// localized label followed by "1:34". At zero or below, a new mission is drawn and the tick
    /// task is removed.
    /// </summary>
    public void RefreshCountDown()
    {
        countDownMilliseconds -= 1000;
        // Convert.ToInt32 rounds the double to the nearest whole millisecond.
        int totalMilliseconds = Convert.ToInt32(countDownMilliseconds);
        TimeSpan ts = new TimeSpan(totalMilliseconds / 3600000, (totalMilliseconds % 3600000) / 60000, (totalMilliseconds % 60000) / 1000);

        countDownText.text = $"{LocalizationManager.Instance.GetText("刷新倒计时")}:  {ts.Minutes}:{ts.Seconds}";
        if (countDownMilliseconds <= 0)
        {
            TimeCountDownToGetNewMission();
            TimeManager.Instance.RemoveTimeTask(timeID);
            timeID = -1;
        }
    }

    /// <summary>
    /// 领取奖励按钮
    /// </summary>
    public void GetRewardBtnClick()
    {
        Debug.Log("领取悬赏任务奖励");
        // Rewards are granted with the counts already scaled by the skill bonus.
        PlayerData.Instance.AddPropCount(rewardMissionParam.rewardPropParams);

        LorbetraSdkUtil.GetInstance().LogEvent("Complete_Mission", new Dictionary<string, string>() {
          { "state",rewardMissionParam.missionID.ToString()}
        });

        // PlayerData moves the slot into its cooldown and returns the new info, which is rendered
        // straight away.
        RewardMissionInfoParam infoParam = PlayerData.Instance.SetRewardMissionCountDown(itemID);
        SetInfomationShow(infoParam);
    }
    /// <summary>
    /// 任务未起始但是满足所有条件
    /// </summary>
    void TimeCountDownToGetNewMission()
    {
        // The current mission is passed to the draw. The result gets the same coin bonus as in
        // Init, is registered for this slot, and is rendered.
        rewardMissionParam = RewardMissionData.Instance.GetCurRandomMissionParam(rewardMissionParam);

        int point = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddMissionAward);
        float awardScale = 1f + point * 0.1f;
        for (int i = 0; i < rewardMissionParam.rewardPropParams.Length; i++)
        {
            if (rewardMissionParam.rewardPropParams[i].propID == (int)PropType.Coin)
            {
                rewardMissionParam.rewardPropParams[i].propCount = (int)(rewardMissionParam.rewardPropParams[i].propCount * awardScale);
            }
        }
        RewardMissionInfoParam infoParam = PlayerData.Instance.GetNewRewardMission(itemID, rewardMissionParam.missionID);
        SetInfomationShow(infoParam);
    }

    /// <summary>
    /// 获取新任务
    /// </summary>
    public void GetNewMissionBtnClick()
    {
        // Uses the same draw, coin scaling and registration as the cooldown path, then logs an
        // analytics event.
        rewardMissionParam = RewardMissionData.Instance.GetCurRandomMissionParam(rewardMissionParam);

        int point = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddMissionAward);
        float awardScale = 1f + point * 0.1f;
        for (int i = 0; i < rewardMissionParam.rewardPropParams.Length; i++)
        {
            if (rewardMissionParam.rewardPropParams[i].propID == (int)PropType.Coin)
            {
                rewardMissionParam.rewardPropParams[i].propCount = (int)(rewardMissionParam.rewardPropParams[i].propCount * awardScale);
            }
        }

        RewardMissionInfoParam infoParam = PlayerData.Instance.GetNewRewardMission(itemID, rewardMissionParam.missionID);
        SetInfomationShow(infoParam);
        LorbetraSdkUtil.GetInstance().LogEvent("AD_GetMission", new Dictionary<string, string>() {
          { "times","1"}
        });
    }

    /// <summary>
    /// 获取新任务
    /// </summary>
    public void PlayAdToGetNewMission()
    {
        // Only a successful ad result leads to a new mission; on failure the callback does
        // nothing.
        AdManager.Instance.PlayerAD(AdType.click_refresh_mission, (isSuccess) =>
        {
            PlayAdToGetNewMissionCB(isSuccess);
        });
    }

    /// <summary>
    /// 获取新任务
    /// </summary>
    void PlayAdToGetNewMissionCB(bool isSuccess)
    {
        if (isSuccess)
        {
            // The cooldown tick is removed before the slot is replaced. SetInfomationShow then
            // handles the new UnderWay state.
            TimeManager.Instance.RemoveTimeTask(timeID);
            GetNewMissionBtnClick();
        }
    }

    /// <summary>
    /// 刷新任务
    /// </summary>
    public void RefreshMissionClick()
    {
        // The mission is replaced only if the ad reports success.
        AdManager.Instance.PlayerAD(AdType.click_refresh_mission, (isSuccess) =>
        {
            RefreshMissionCB(isSuccess);
        });
        // This event is logged as soon as the ad is requested, before its outcome is known.
        LorbetraSdkUtil.GetInstance().LogEvent("AD_ResetMission", new Dictionary<string, string>() {
          { "times","1"}
        });
    }
    /// <summary>
    /// 刷新任务
    /// </summary>
    void RefreshMissionCB(bool isSuccess)
    {
        if (isSuccess)
        {
            // Replaces the slot's mission using the same draw, coin scaling and PlayerData
            // registration as the other paths.
            rewardMissionParam = RewardMissionData.Instance.GetCurRandomMissionParam(rewardMissionParam);

            int point = PlayerData.Instance.GetSkillPoint(SkillEffectType.Survival_AddMissionAward);
            float awardScale = 1f + point * 0.1f;
            for (int i = 0; i < rewardMissionParam.rewardPropParams.Length; i++)
            {
                if (rewardMissionParam.rewardPropParams[i].propID == (int)PropType.Coin)
                {
                    rewardMissionParam.rewardPropParams[i].propCount = (int)(rewardMissionParam.rewardPropParams[i].propCount * awardScale);
                }
            }

            RewardMissionInfoParam infoParam = PlayerData.Instance.GetNewRewardMission(itemID, rewardMissionParam.missionID);
            SetInfomationShow(infoParam);
        }
    }
}
