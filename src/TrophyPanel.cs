/*
 * Result screen shown after an animal is killed. SetData must be called first with the
 * EnemyAnimal, because Show reads its killAnimalRecord. Show pauses the game, computes the rarity,
 * integrity, quick-hunt and total scores, and fills the labels and the badge. It then slides the
 * sections in and counts the scores up with DOTween tweens. Hide pays out the coin and experience
 * rewards, shows popups at the animal's position, resumes the game and calls the animal's
 * WaitForReborn. The first initialised panel is exposed through the static Instance.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.Text;

public class TrophyPanel : BasePanel
{
    public TextMeshProUGUI topTitle;
    public TextMeshProUGUI deadlyReasonTitle;
    public TextMeshProUGUI hitDesc;
    public TextMeshProUGUI gradeTitle;
    public TextMeshProUGUI totalScoreText;
    public TextMeshProUGUI badgeText;
    public TextMeshProUGUI rewardTitle;

    public Transform gradeContainer;
    public Transform coinTrans;
    public Transform jewelTrans;

    public TextMeshProUGUI huntDifficultName;
    public TextMeshProUGUI huntDifficultText;
    public TextMeshProUGUI huntDifficultGradeText;
    public TextMeshProUGUI quickHuntName;
    public TextMeshProUGUI quickHuntText;
    public TextMeshProUGUI quickHuntGradeText;
    public TextMeshProUGUI integrityRungsName;
    public TextMeshProUGUI integrityRungsText;
    public TextMeshProUGUI integrityRungsGradeText;

    public TextMeshProUGUI coinText;
    public TextMeshProUGUI expText;
    public Image badgeImage;
    public Transform deadlyReasonPart;
    public Transform gradePart;
    public Transform rewardPart;
    private int animalID;
    private KillAnimalRecord curKillAnimalRecord;
    private EnemyAnimal curAnimal;

    /// <summary>
    /// These localized strings are cached in Show and reused by SetInfo and by the tween callbacks,
    /// which rebuild the labels on every update.
    /// </summary>
    private string fenStr;
    private string totalStr;
    public static TrophyPanel Instance = null;

    private int huntDifficultScore;
    private int integrityRungsScore;
    private int quickHuntScore;
    private int totalScore;

    /// <summary>
    /// Current values driven by the count-up tweens. Each OnUpdate callback reads its value to
    /// redraw its label.
    /// </summary>
    private int diffAnimTemp;
    private int quickAnimTemp;
    private int integrityAnimTemp;
    private int totalAnimTemp;
    public override void Init()
    {
        base.Init();
        // Only the first initialised panel becomes Instance; a later one leaves it unchanged.
        if (Instance == null)
        { 
            Instance = this;
        }
    }
    /// <summary>
    /// Pauses the game and hides the fog, and Hide reverses both. SetInfo must run before
    /// ShowAnimation, because the tweens count up to the scores that SetInfo computes. Show also
    /// plays the click_pick_up ad and logs an event carrying the selected level id.
    /// </summary>
    public override void Show()
    {
        base.Show();
        GameMgr.Instance.GamePause();
        GameMgr.Instance.ShowFog(false);
        topTitle.text = LocalizationManager.Instance.GetText("战利品");
        deadlyReasonTitle.text = LocalizationManager.Instance.GetText("致死原因");
        rewardTitle.text = LocalizationManager.Instance.GetText("任务奖励");
        gradeTitle.text = LocalizationManager.Instance.GetText("评分");

        huntDifficultName.text = LocalizationManager.Instance.GetText("稀有度");
        integrityRungsName.text = LocalizationManager.Instance.GetText("完整度");
        fenStr = LocalizationManager.Instance.GetText("分");
        totalStr = LocalizationManager.Instance.GetText("总评分");




        SetInfo();
        ShowAnimation();
        AdManager.Instance.PlayerAD(AdType.click_pick_up);

        LorbetraSdkUtil.GetInstance().LogEvent("UI_Prey", new Dictionary<string, string> { { "levelID", PlayerData.Instance.CurSelectLevelId.ToString() } });
    }

    /// <summary>
    /// Plays the click_pick_up ad again whenever this panel comes back on top.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        AdManager.Instance.PlayerAD(AdType.click_pick_up);
    }

    /// <summary>
    /// The rarity score comes from the animal id and level, and the integrity score from
    /// IntegrityRungs. The quick-hunt score is quickHuntGrade floored, so 87.9 becomes 87. The
    /// total is built from the animal's level against its maximum level plus the quick-hunt and
    /// integrity scores, and the badge is picked from that total.
    /// </summary>
    private void SetInfo()
    {
        animalID = curKillAnimalRecord.animalId;
        huntDifficultScore = DataManager.Instance.GetDinosaurRarityGrade(curKillAnimalRecord.animalId, curKillAnimalRecord.animalLv);
        integrityRungsScore = DataManager.Instance.GetDinosaurIntegrityGrade(curKillAnimalRecord.IntegrityRungs);
        quickHuntScore = Mathf.FloorToInt(curKillAnimalRecord.quickHuntGrade);
        int maxLevel = EnemyAnimalData.Instance.GetMaxLevel(curKillAnimalRecord.animalId.ToString());
        totalScore = DataManager.Instance.GetTotalScore(curKillAnimalRecord.animalLv, maxLevel, quickHuntScore, integrityRungsScore);
        BadgeType badgeType = DataManager.Instance.GetBadgeType(totalScore);


        // Bleed deaths use a key built from the dead type alone. Every other death appends the hit
        // part, giving keys of the form DeadReason_type_part.
        if (curKillAnimalRecord.deadType == DeadType.KillByBleed)
        {
            hitDesc.text = LocalizationManager.Instance.GetText(string.Format("DeadReason_{0}", curKillAnimalRecord.deadType));
        }
        else
        {
            hitDesc.text = LocalizationManager.Instance.GetText(string.Format("DeadReason_{0}_{1}", curKillAnimalRecord.deadType, curKillAnimalRecord.hitPartType));
        }

        huntDifficultText.text = DataManager.Instance.GetDinosaurRarityText(curKillAnimalRecord.animalId, curKillAnimalRecord.animalLv);
        huntDifficultGradeText.text = "+" + huntDifficultScore + fenStr;
        integrityRungsText.text = DataManager.Instance.GetDinosauriIntegrityText(curKillAnimalRecord.IntegrityRungs);
        integrityRungsGradeText.text = integrityRungsScore + "%";
        quickHuntGradeText.text = quickHuntScore + "%";
        quickHuntText.text = DataManager.Instance.GetQuickHuntGradeText(curKillAnimalRecord.quickHuntGrade);
        coinText.text = curKillAnimalRecord.coinReward.ToString();
        expText.text = curKillAnimalRecord.expReward.ToString();
        totalScoreText.text = string.Format("{0}    {1}", totalStr, totalScore);


        // With no badge, both the badge image and its text are hidden. ShowAnimation later reads
        // badgeText's activeSelf to decide whether the badge appears.
        if (badgeType == BadgeType.None)
        {
            badgeImage.gameObject.SetActive(false);
            badgeText.gameObject.SetActive(false);
        }
        else
        {
            badgeImage.sprite = DataManager.Instance.GetBadgeSprite(badgeType);
            badgeText.text = DataManager.Instance.GetBadgeText(badgeType);
            badgeImage.gameObject.SetActive(true);
            badgeText.gameObject.SetActive(true);
        }

        // Passes the record to the model controller so it can display the killed animal.
        UIModelController.Instance.SelectAnimal(animalID, curKillAnimalRecord);
    }
    /// <summary>
    /// Each section starts 1500 units along local X from its resting place, because From is
    /// combined with SetRelative, and eases back in over 0.3 s. The sections are staggered by 0.1
    /// s. DOKill(true) first completes any running slide, so showing the panel again starts from
    /// the resting position and not from an offset left mid-tween.
    /// </summary>
    private void ShowAnimation()
    {
        deadlyReasonPart.DOKill(true);
        deadlyReasonPart.DOLocalMoveX(1500, 0.3f)
            .From()
             .SetRelative(true)
            .SetEase(Ease.OutExpo);
        gradePart.DOKill(true);
        gradePart.DOLocalMoveX(1500, 0.3f)
            .From()
            .SetRelative(true)
            .SetDelay(0.1f)
            .SetEase(Ease.OutExpo);
        rewardPart.DOKill(true);
        rewardPart.DOLocalMoveX(1500, 0.3f)
            .From()
            .SetRelative(true)
            .SetDelay(0.2f)
            .SetEase(Ease.OutExpo);
        // The badge starts hidden at 5x scale and shrinks to 1 after a 1.5 s delay. OnStart
        // reveals it only if badgeText is active, which means a badge was set. OnComplete then
        // plays a particle effect on it.
        badgeImage.transform.DOKill();
        badgeImage.gameObject.SetActive(false);
        badgeImage.transform.localScale = Vector3.one * 5;
        badgeImage.transform.DOScale(Vector3.one, 0.3f)
            .OnStart(() => { badgeImage.gameObject.SetActive(badgeText.gameObject.activeSelf); })
             .OnComplete(() => { UIPSPool.Instance.PlayPS(new UIPSParam("TX_UI_over", 1, badgeImage.transform)); })
            .SetEase(Ease.InExpo)
            .SetDelay(1.5f);

        //生存难度
        diffAnimTemp = 0;
        // Resets the label to zero at once, because the tween waits 0.5 s before its first update.
        huntDifficultGradeText.text = "+" + 0 + fenStr;
        // Each counter has its own builder, captured by its OnUpdate closure and cleared with
        // Length = 0 instead of being created anew on every update.
        StringBuilder sb = new StringBuilder();
        // Each counter tween is killed by its string id before it restarts, so repeated Show calls
        // never leave two tweens writing the same label.
        DOTween.Kill("huntDifficultScore");
        DOTween.To(() => diffAnimTemp, x => diffAnimTemp = x, huntDifficultScore, 0.5f)
            .SetDelay(0.5f)
            .SetId("huntDifficultScore")
            .OnUpdate(() =>
            {
                sb.Length = 0;
                sb.Append("+")
                .Append(diffAnimTemp)
                .Append(fenStr);
                huntDifficultGradeText.text = sb.ToString();
            });
        //快速狩猎
        quickAnimTemp = 0;
        quickHuntGradeText.text = 0 + "%";
        StringBuilder sb2 = new StringBuilder();
        DOTween.Kill("quickHuntScore");
        DOTween.To(() => quickAnimTemp, x => quickAnimTemp = x, quickHuntScore, 0.5f)
            .SetDelay(0.5f)
            .SetId("quickHuntScore")
            .OnUpdate(() =>
            {
                sb2.Length = 0;
                sb2.Append(quickAnimTemp)
                .Append("%");
                quickHuntGradeText.text = sb2.ToString();
            });

        //完整度
        integrityAnimTemp = 0;
        integrityRungsGradeText.text = 0 + "%";
        StringBuilder sb3 = new StringBuilder();
        DOTween.Kill("integrityRungsScore");
        DOTween.To(() => integrityAnimTemp, x => integrityAnimTemp = x, integrityRungsScore, 0.5f)
            .SetDelay(0.5f)
            .SetId("integrityRungsScore")
            .OnUpdate(() =>
            {
                sb3.Length = 0;
                sb3.Append(integrityAnimTemp)
                    .Append("%");
                integrityRungsGradeText.text = sb3.ToString();
            });

        //总分
        totalAnimTemp = 0;
        totalScoreText.text = totalStr + "    " + 0;
        StringBuilder sb4 = new StringBuilder();
        DOTween.Kill("totalScore");
        // The total counts up over 1 s where the parts take 0.5 s, so with the same delay it
        // finishes at 1.5 s, after the three part scores.
        DOTween.To(() => totalAnimTemp, x => totalAnimTemp = x, totalScore, 1f)
            .SetDelay(0.5f)
            .SetId("totalScore")
            .OnUpdate(() =>
            {
                sb4.Length = 0;
                sb4.Append(totalStr)
                .Append("    ")
                .Append(totalAnimTemp);
                totalScoreText.text = sb4.ToString();
            });


    }

    /// <summary>
    /// The rewards are added here, when the panel closes, not when it is shown. curAnimal from
    /// SetData must still exist, because its position anchors both popups and WaitForReborn is
    /// called on it.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        PopUpManager.Instance.ShowPopUpTip(PopUpType.Exp, curKillAnimalRecord.expReward.ToString(), curAnimal.transform.position);
        PopUpManager.Instance.ShowPopUpTip(PopUpType.Coin, curKillAnimalRecord.coinReward.ToString(), curAnimal.transform.position);
        PlayerData.Instance.Coin += curKillAnimalRecord.coinReward;
        PlayerData.Instance.Exp += curKillAnimalRecord.expReward;
        GameMgr.Instance.GameResume();
        GameMgr.Instance.ShowFog(true);
        AdManager.Instance.PlayerAD(AdType.TrophyPanel_Hide);
        curAnimal.WaitForReborn();

        // Sets the trophy-check button state in GameUIPanel to false.
        GameUIPanel.Instance.SetCheckTrophyBtnState(false);
    }

    /// <summary>
    /// Stores the killed animal and its record for Show, SetInfo and Hide to read.
    /// </summary>
    public void SetData(EnemyAnimal animal)
    {
        curKillAnimalRecord = animal.killAnimalRecord;
        curAnimal = animal;
    }

    public void CloseBtnClick()
    {
        UIManager.Instance.HidePanel();
    }
}
