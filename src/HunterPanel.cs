/*
 * Shows the hunter skill tree and the details of one selected skill. Init creates one SkillItem
 * for each skill ID and places each in its own slot. RefreshInfo redraws the panel: it records the
 * selected ID, fills the detail texts, sets whether the upgrade button works, refreshes every item
 * and moves the highlight onto the selected one. Clicking an item reaches ShowSkillInfo through
 * the static Instance. Upgrading and the ad-gated reset both change PlayerData first and then call
 * RefreshInfo, so the view shows the new state.
 */
using DG.Tweening;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class HunterPanel : BasePanel {
    /// <summary>
    /// Only the first panel to run Init sets this. SkillItem.OnItemClick depends on it, so clicks
    /// can only reach the panel after Init has run.
    /// </summary>
    public static HunterPanel Instance;
    public Transform skillItemContainer;
    public Transform rightContent;
    public TextMeshProUGUI skilltitle1;
    public TextMeshProUGUI skilltitle2;
    public TextMeshProUGUI resetBtnText;
    public TextMeshProUGUI skillInfoTitle;
    public TextMeshProUGUI skillName;
    public TextMeshProUGUI skillDesc;
    public TextMeshProUGUI needSkillPointText;
    public TextMeshProUGUI upgradeBtnText;
    public TextMeshProUGUI hadSkillPointText;
    public Button upgradeBtn;

    private List<SkillItem> skillItems = new List<SkillItem>();
    /// <summary>
    /// Set from PlayerData each time RefreshInfo runs. UpgradeSkillBtnClick reads this stored value
    /// and does not query PlayerData again.
    /// </summary>
    private int surplusSkillPoint;
    /// <summary>
    /// This skill is the one shown the first time Show runs. After that, RefreshInfo keeps it set
    /// to the last selected skill.
    /// </summary>
    private int curSkillID = 11;
    public Transform selectImage;
    public Button resetBtn;
    public override void Init() {
        base.Init();
        if (Instance == null) {
            Instance = this;
        }
        List<string> IDList = PlayerSkillData.Instance.GetIDList();
        for (int i = 0; i < IDList.Count; i++) {
            SkillItem skillItem = ResourcesManager.Instance.LoadUIItem("SkillItem").
                GetComponent<SkillItem>();
            // Item i goes into child slot i. The container therefore needs at least as many
            // children as there are IDs, or GetChild throws.
            skillItem.transform.SetParent(skillItemContainer.GetChild(i));
            skillItem.transform.localPosition = Vector3.zero;
            skillItem.transform.localEulerAngles = Vector3.zero;
            skillItem.transform.localScale = Vector3.one;
            // IDs arrive as strings. A non-numeric entry makes int.Parse throw a FormatException.
            skillItem.Init(int.Parse(IDList[i]));
            skillItems.Add(skillItem);
        }
    }
    public override void Show() {
        base.Show();
        RefreshInfo(curSkillID);
        AdManager.Instance.PlayerAD(AdType.open_hunter_page, null);
        GuideEvent.Instance.FirstEnterHunterPanelCheck();
        // The reset is paid for by watching an ad, so its button only appears when ads are
        // enabled.
        resetBtn.gameObject.SetActive(BuildSetting.Instance.IsShowAds);
        resetBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        //reset文本距左，否则显示不全
        resetBtn.transform.Find("Text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(34.8f, 0f) : Vector2.zero;
        Dictionary<string, string> logDict = new Dictionary<string, string>() {
            {"Times","1"}
        };
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Role", logDict);
        ShowAnimation();
    }

    void ShowAnimation() {
        // Passing true completes any running tween first. The slide then starts from the resting
        // position and not from a point halfway through an earlier slide.
        rightContent.DOKill(true);
        // From together with SetRelative makes the content start 300 units to the right of its
        // place and ease back to it over one second.
        rightContent.DOLocalMoveX(300f, 1f).From().SetRelative(true).SetEase(Ease.OutExpo);
    }
    public override void OnResume() {
        base.OnResume();
        AdManager.Instance.PlayerAD(AdType.open_hunter_page, null);
    }

    public override void Hide() {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.HunterPanel_Hide, null);

    }

    /// <summary>
    /// Returns the item whose skillID matches, or null if no item has that ID.
    /// </summary>
    private SkillItem RefreshInfo(int skillID) {
        SkillItem targetSkillItem = null;
        curSkillID = skillID;
        PlayerSkillParam param = PlayerData.Instance.GetPlayerSkillParam(skillID);
        surplusSkillPoint = PlayerData.Instance.GetSurplusSkillPoint();
        skilltitle1.text = LocalizationManager.Instance.GetText("生存专家");
        skilltitle2.text = LocalizationManager.Instance.GetText("枪械大师");
        resetBtnText.text = LocalizationManager.Instance.GetText("重置");
        skillInfoTitle.text = LocalizationManager.Instance.GetText("技能详情");
        skillName.text = LocalizationManager.Instance.GetText(PlayerSkillData.Instance.GetName(skillID));
        skillDesc.text = LocalizationManager.Instance.GetText($"SkillDesc_{skillID}");
        needSkillPointText.text = LocalizationManager.Instance.GetText("NeedSkillPoint");
        upgradeBtnText.text = LocalizationManager.Instance.GetText("升级");
        hadSkillPointText.text = $"{LocalizationManager.Instance.GetText("剩余技能点")}:{PlayerData.Instance.GetSurplusSkillPoint()}";
        bool isUnlock = PlayerData.Instance.GetSkillUnlockState(skillID);
        //解锁状态下能升级
        bool canUpgrade = surplusSkillPoint > 0 && param.skillLevel < param.maxSkillLevel && isUnlock;
        // For example, with 2 points left, level 3 of max 5, and the skill unlocked, the button is
        // enabled. With 0 points it is disabled and shows the grey sprite.
        upgradeBtn.interactable = canUpgrade;
        upgradeBtn.GetComponent<Image>().sprite = canUpgrade ? AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-lv") : AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-hui");
        for (int i = 0; i < skillItems.Count; i++) {
            // Every item is refreshed, not just the selected one, because a reset changes the
            // level and lock state of all skills.
            skillItems[i].RefreshSelfInfo();
            if (skillItems[i].skillID == skillID) {
                SetSelectBGTran(skillItems[i].transform);
                targetSkillItem = skillItems[i];
            }
        }
        return targetSkillItem;
    }
    public void ShowSkillInfo(int skillID) {
        // Clicking the skill that is already selected does nothing.
        if (curSkillID != skillID) {
            RefreshInfo(skillID);
        }
    }

    private void SetSelectBGTran(Transform skillItemTrans) {
        selectImage.gameObject.SetActive(true);
        // The highlight is moved under the item with zeroed local position, rotation and scale, so
        // it sits centred on that item.
        selectImage.SetParent(skillItemTrans.transform);
        selectImage.localPosition = Vector3.zero;
        selectImage.localEulerAngles = Vector3.zero;
        selectImage.localScale = Vector3.one;
    }
    public void UpgradeSkillBtnClick() {
        // The check uses the point count stored at the last RefreshInfo.
        if (surplusSkillPoint > 0) {
            // One point goes to the current skill. RefreshInfo then re-reads the remaining points
            // and the level, and returns the item so its effect can play.
            PlayerData.Instance.AddSkillPoint(curSkillID, 1);
            SkillItem skillItem = RefreshInfo(curSkillID);
            if (skillItem != null) {
                skillItem.Upgrade();
            }
        }
    }
    public void ResetBtnClick() {
        // The reset only happens inside the ad callback. The analytics event below is logged on
        // every click, whatever the ad outcome.
        AdManager.Instance.PlayerAD(AdType.click_hunter_reset, (isSuccess) => {
            ResetSkillCB(isSuccess);
        });
        Dictionary<string, string> logDict = new Dictionary<string, string>() {
            {"times","1"}
        };
        LorbetraSdkUtil.GetInstance().LogEvent("AD_ResetSkill", logDict);
    }
    private void ResetSkillCB(bool isSuccess) {
        //广告回调才会重置技能
        if (isSuccess) {
            PlayerData.Instance.ResetAllSkill();
            // The selection stays on the same skill while all levels and lock icons are redrawn.
            RefreshInfo(curSkillID);
            TipsPanel.Instance.SetData("重置技能点", "重置成功", null, null, 0, 0);
            UIManager.Instance.ShowPanel(PanelType.TipsPanel);
        }
    }
    public void TipsBtnClick() {

    }
}
/// <summary>
/// A clickable tile for one skill. It shows the skill icon, or a lock icon while the skill is
/// locked, plus a level label, and it reports clicks to HunterPanel.Instance.
/// </summary>
public class SkillItem : BaseItem {
    public Image skillIcon;
    public Image lockIcon;
    public TextMeshProUGUI levelText;
    [HideInInspector]
    public int skillID;
    public void Init(int skillID) {
        this.skillID = skillID;
        RefreshSelfInfo();
    }
    public void RefreshSelfInfo() {
        bool isUnlock = PlayerData.Instance.GetSkillUnlockState(skillID);
        skillIcon.sprite = isUnlock ? PlayerSkillData.Instance.GetSprite(skillID) : GetLockIconSprite(skillID);
        if (isUnlock) {
            PlayerSkillParam param = PlayerData.Instance.GetPlayerSkillParam(skillID);
            // Shows the level as current over max, for example "3/5". It is hidden while the skill
            // is locked.
            levelText.text = $"{param.skillLevel}/{PlayerSkillData.Instance.GetMaxLevel(skillID)}";
            levelText.gameObject.SetActive(true);
        }
        else {
            levelText.gameObject.SetActive(false);
        }
    }
    private Sprite GetLockIconSprite(int skillID) {
        string iconColor = PlayerSkillData.Instance.GetIconColor(skillID);
        // Any colour other than "Blue" gets the second lock sprite.
        string iconName = iconColor == "Blue" ? "jineng-1-suo" : "jineng-2-suo";
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
    }
    public void Upgrade() {
        // The effect name comes from the lower-cased icon colour, so "Blue" becomes
        // "TX_UI_Up_blue".
        string upgradePSName = $"TX_UI_Up_{PlayerSkillData.Instance.GetIconColor(skillID).ToLower()}";
        UIPSParam param = new UIPSParam(upgradePSName, 1f, transform);
        param.needClearTrail = true;
        UIPSPool.Instance.PlayPS(param);
    }
    public override void OnItemClick() {
        base.OnItemClick();
        HunterPanel.Instance.ShowSkillInfo(skillID);
    }
}
