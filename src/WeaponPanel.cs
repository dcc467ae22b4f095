/*
 * Runs the weapon shop screen. Init builds one GunItem per gun ID for every gun type, and tabs
 * then move one type's items into the active container, resize it and select its middle gun.
 * SelectGun points the 3D preview at a gun and, when the ID changes, refreshes the stat rows,
 * texts and buy button and re-highlights the list. Each refresh rewires the buy button to either
 * BuyBtnClick, which charges coins or Exp before PlayerData.BuyGun, or EquipClick, which opens the
 * equip panel for curGunID.
 */
using DG.Tweening;
using Library;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WeaponPanel : BasePanel
{
    /// <summary>
    /// Set by the first Init only; any later panel keeps the earlier reference.
    /// </summary>
    public static WeaponPanel Instance;
    public Transform gunInfoItemContainer;
    public Transform gunItemActiveContainer;
    public Transform allGunItemContainer;
    public Transform linearContainer;
    private Grid grid;
    public TextMeshProUGUI gunName;
    public TextMeshProUGUI gunDesc;
    public TextMeshProUGUI buyBtnText;
    public TextMeshProUGUI priceText;
    public Image buyBtnImage;
    public Image priceImage;
    public Button buyBtn;

    public TextMeshProUGUI sniperToggleText;
    public TextMeshProUGUI shotGunToggleText;
    public TextMeshProUGUI handGunToggleText;
    public TextMeshProUGUI GunType;

    [Header("枪的信息")]
    public TextMeshProUGUI damageNameText;
    public TextMeshProUGUI damageValueText;
    public TextMeshProUGUI shotSpeedNameText;
    public TextMeshProUGUI shotSpeedValueText;
    public TextMeshProUGUI cartridgeClipCapacityNameText;
    public TextMeshProUGUI cartridgeClipCapacityValueText;
    public TextMeshProUGUI reloadTimeText;
    public TextMeshProUGUI amountOfBleedText;
    public TextMeshProUGUI destoryValueText;

    [Header("动画")]
    public Transform leftPart;
    public Transform rightPart;
    public Transform bottomPart;

    public ToggleGroup toggleGroup;

    /// <summary>
    /// Starting selection, which Show and OnResume reselect when it is non-zero.
    /// </summary>
    private int curGunID = 11;
    /// <summary>
    /// Holds every gun across all tabs in type order, then ID-list order; items of inactive tabs
    /// sit under allGunItemContainer.
    /// </summary>
    [HideInInspector]
    public List<GunItem> gunItems = new List<GunItem>();
    /// <summary>
    /// Row i shows stat ID i + 1, so the list order decides which stat each row displays.
    /// </summary>
    public List<GunInfoItem> gunInfoItems = new List<GunInfoItem>();
    /// <summary>
    /// Last tab, restored by Show; it starts at tab 1.
    /// </summary>
    private int oldTabID = 1;
    public override void Init()
    {
        base.Init();
        if (Instance == null)
        {
            Instance = this;
        }
        
        //初始化枪支信息
        int gunTypeCount = GunData.Instance.GetGunTypeCount();
        for (int i = 0; i < gunTypeCount; i++)
        {
            // Gun types are numbered from 1, hence i + 1.
            var gunIDList = GunData.Instance.GetGunIDList((global::GunType)(i + 1));
            for (int j = 0; j < gunIDList.Count; j++)
            {
                var gunItem = ResourcesManager.Instance.LoadUIItem("GunItem").GetComponent<GunItem>();
                gunItem.Init(gunIDList[j]);
                gunItem.transform.SetParent(gunItemActiveContainer);
                // Every item gets this same start position before each grid sort, here and in
                // ShowGunItemAnim and SelectGunPage.
                gunItem.rectTransform().anchoredPosition3D = new Vector3(-60, -100, 0);
                gunItem.transform.localEulerAngles = Vector3.zero;
                gunItem.transform.localScale = Vector3.one;
                gunItems.Add(gunItem);
            }
        }
        grid = gunItemActiveContainer.GetComponent<Grid>();
        grid.ApplySortEffect();
    }

    public override void Show()
    {
        base.Show();
        // SelectGun returns early for an unchanged ID, so this call only re-points the preview.
        // ChangeTab below then selects the tab's middle gun, which becomes the final selection.
        if (curGunID != 0)
        {
            SelectGun(curGunID);
        }
        RefreshGunItem();
        ChangeTab(oldTabID);
        AdManager.Instance.PlayerAD(AdType.open_weapon_page);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Weapon", new System.Collections.Generic.Dictionary<string, string>() {{ "Times", "1" } });
        DataManager.Instance.SetGunRedPointState(PlayerData.Instance.Coin);
        ShowAnimation();
    }

    /// <summary>
    /// 进场动画
    /// </summary>
    private void ShowAnimation()
    {
        // Completing the previous tween first puts each part back at rest. From() with SetRelative
        // then starts it 500 units to the side (100 below for the bottom part) and eases it back
        // over one second. Without this, showing again mid-animation would capture an offset
        // position as the target.
        leftPart.DOKill(true);
        leftPart.DOLocalMoveX(-500, 1f).From().SetRelative(true).SetEase(Ease.OutExpo);

        rightPart.DOKill(true);
        rightPart.DOLocalMoveX(500, 1f).From().SetRelative(true).SetEase(Ease.OutExpo);

        bottomPart.DOKill(true);
        bottomPart.DOLocalMoveY(-100, 1f).From().SetRelative(true).SetEase(Ease.OutExpo);
    }

    public override void OnResume()
    {
        base.OnResume();
        if (curGunID != 0)
        {
            SelectGun(curGunID);
        }
        RefreshGunItem();
        // This is needed because SelectGun skips RefreshGunInfo when the ID is unchanged, so state
        // changed while another panel was open would otherwise not show.
        RefreshGunInfo(curGunID);
        AdManager.Instance.PlayerAD(AdType.open_weapon_page);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.WeaponPanel_Hide);
    }

    /// <summary>
    /// Re-reads the owned and equipped markers for every item, including those on hidden tabs.
    /// </summary>
    public void RefreshGunItem()
    {
        for (int i = 0; i < gunItems.Count; i++)
        {
            gunItems[i].RefreshSelf();
        }
    }

    /// <summary>
    /// 选中枪，刷新信息
    /// </summary>
    /// <param name="gunID"></param>
    public void SelectGun(int gunID)
    {
        // The preview updates even when the ID repeats; stats and the list animation update only
        // on a change.
        UIModelController.Instance.SelectGun(gunID);
        if (curGunID == gunID)
        {
            return;
        }
        curGunID = gunID;
        RefreshGunInfo(gunID);
        ShowGunItemAnim();
    }

    /// <summary>
    /// 刷新信息
    /// </summary>
    /// <param name="gunID"></param>
    public void RefreshGunInfo(int gunID)
    {
        var gunDataParam = GunData.Instance.GetGunDataParam(gunID);
        for (int i = 0; i < gunInfoItems.Count; i++)
        {
            gunInfoItems[i].Init(i + 1, gunDataParam);
        }
        gunName.text = LocalizationManager.Instance.GetText(StringUtils.Format("GunName_{0}", gunID));
        gunDesc.text = LocalizationManager.Instance.GetText(StringUtils.Format("GunDesc_{0}", gunID));
        priceText.text = GunData.Instance.GetGunPrice(gunID).ToString();
        // Exactly one of EquipClick or BuyBtnClick is added below, so clearing first keeps
        // repeated refreshes from stacking handlers.
        buyBtn.onClick.RemoveAllListeners();

        sniperToggleText.text = LocalizationManager.Instance.GetText("狙击步枪");
        handGunToggleText.text = LocalizationManager.Instance.GetText("手枪");
        shotGunToggleText.text = LocalizationManager.Instance.GetText("霰弹枪");

        damageNameText.text = LocalizationManager.Instance.GetText("伤害");
        // Total damage per shot: 20 damage with 6 bullets shows 120.
        damageValueText.text = (gunDataParam.damage * gunDataParam.bulletNum).ToString();
        shotSpeedNameText.text = LocalizationManager.Instance.GetText("射速");
        shotSpeedValueText.text = gunDataParam.shotCoolTime.ToString();
        cartridgeClipCapacityNameText.text = LocalizationManager.Instance.GetText("弹夹容量");
        cartridgeClipCapacityValueText.text = gunDataParam.cartridgeClipCapacity.ToString();
        // The placeholders are reordered so the label comes first, giving "label : value unit"
        // with the seconds value in yellow.
        reloadTimeText.text = StringUtils.Format("{2} : <color=yellow>{0}</color>{1}", gunDataParam.reloadBulletSpeed, LocalizationManager.Instance.GetText("秒"), LocalizationManager.Instance.GetText("换弹时间"));
        amountOfBleedText.text = StringUtils.Format("{0} : <color=yellow>{1}</color>", LocalizationManager.Instance.GetText("出血量"), gunDataParam.amountOfBleed);
        destoryValueText.text = StringUtils.Format("{0} : <color=yellow>{1}</color>", LocalizationManager.Instance.GetText("破坏力"), gunDataParam.integrityReduce);

        bool isbuy = PlayerData.Instance.GetGunIsBuy(gunID);
        if (isbuy)
        {
            bool isEquipped = PlayerData.Instance.GetGunIsEquipped(gunID);
            // Equipped guns still get EquipClick; only the label and sprite differ.
            if (isEquipped)
            {
                buyBtnText.text = LocalizationManager.Instance.GetText("已装备");
                buyBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-hui");
            }
            else
            {
                buyBtnText.text = LocalizationManager.Instance.GetText("装备");
                buyBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-ju");
            }
            buyBtn.onClick.AddListener(EquipClick);
            // Owned guns hide the whole price group, which is the icon's parent.
            priceImage.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            buyBtnText.text = LocalizationManager.Instance.GetText("购买");
            buyBtnImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "btn-lv");
            buyBtn.onClick.AddListener(BuyBtnClick);
            var payType = GunData.Instance.GetPayType(gunID);
            //黄色的是金币，蓝色的是钻石
            priceImage.sprite = payType == GamePayType.Coin?
                AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-jinbi"):
                AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "icon-zuanshi");
            priceImage.transform.parent.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Resets every item and re-sorts the grid. It then shows the current gun fully opaque with its
    /// selection marker and fades the rest to 0.3.
    /// </summary>
    private void ShowGunItemAnim()
    {
        for (int i = 0; i < gunItems.Count; i++)
        {
            gunItems[i].rectTransform().anchoredPosition3D = new Vector3(-60, -100, 0);
        }
        grid.ApplySortEffect();
        for (int i = 0; i < gunItems.Count; i++)
        {
            if (curGunID == gunItems[i].gunID)
            {
                Debug.Log(gunItems[i].GetComponentInParent<Image>());
                gunItems[i].SetAlpha(true);
                continue;
            }
            gunItems[i].SetAlpha(false);
        }
    }

    /// <summary>
    /// tab切换
    /// </summary>
    /// <param name="tabIndex"></param>
    public override void ChangeTab(int tabIndex)
    {
        // SelectGunPage also selects the tab's middle gun.
        SelectGunPage(tabIndex);
        oldTabID = tabIndex;
        Debug.Log(oldTabID);
        switch (tabIndex)
        {
            case 1:
                GunType.text = LocalizationManager.Instance.GetText("狙击步枪");
                break;
            case 2:
                GunType.text = LocalizationManager.Instance.GetText("霰弹枪");
                break;
            case 3:
                GunType.text = LocalizationManager.Instance.GetText("手枪");
                break;
        }
    }

    public void SelectGunPage(int tabIndex)
    {
        // The tab index doubles as the GunType value, so tab 1 lists type 1.
        global::GunType gunType = (global::GunType)tabIndex;

        for (int i = 0; i < gunItems.Count; i++)
        {
            bool isActive = gunItems[i].gunType == gunType;
            gunItems[i].gameObject.SetActive(isActive);
            // Items of other types are parked, inactive, under allGunItemContainer.
            gunItems[i].transform.SetParent(isActive ? gunItemActiveContainer : allGunItemContainer);
            gunItems[i].rectTransform().anchoredPosition3D = new Vector3(-60, -100, 0);
        }


        int activeNum = gunItemActiveContainer.childCount;
        // The height assumes every item is as tall as the first, plus 20 spacing; for example, 5
        // items 180 high give 1000.
        Vector2 activeTabSize = new Vector2(gunItemActiveContainer.rectTransform().sizeDelta.x, activeNum *(gunItems[0].rectTransform().sizeDelta.y + 20f));
        gunItemActiveContainer.rectTransform().sizeDelta = activeTabSize;
        linearContainer.rectTransform().sizeDelta = activeTabSize;
        grid.ApplySortEffect();
        // Needs at least one child, and the middle one is chosen: index 2 for both 4 and 5 items.
        // This goes through SelectGun, so changing tabs also refreshes the stats.
        int selectGunID = gunItemActiveContainer.GetChild(activeNum / 2).GetComponent<GunItem>().gunID;
        SelectGun(selectGunID);
        AdManager.Instance.PlayerAD(AdType.open_weapon_shop);
    }

    /// <summary>
    /// Linear search by ID that returns null when no item has it.
    /// </summary>
    public GunItem GetGunItem(int gunID)
    {
        for (int i = 0; i < gunItems.Count; i++)
        {
            if (gunItems[i].gunID == gunID)
            {
                return gunItems[i];
            }
        }
        return null;
    }
    /// <summary>
    /// 购买按钮
    /// </summary>
    public void BuyBtnClick()
    {
        // Charges curGunID's price from coins, or from PlayerData.Exp for any other pay type. A
        // balance equal to the price is enough, so 1500 coins buy a 1500 gun and leave 0.
        Debug.Log("购买枪支 - " + curGunID);
        var payType = GunData.Instance.GetPayType(curGunID);
        int price = GunData.Instance.GetGunPrice(curGunID);
        if (payType == GamePayType.Coin)
        {
            if (PlayerData.Instance.Coin >= price)
            {
                PlayerData.Instance.Coin -= price;
            }
            else
            {
                // A shortage returns before BuyGun, so nothing is bought. With ads enabled, the
                // tip offers an ad whose result goes to CoinNotEnoughCallBack.
                if (BuildSetting.Instance.IsShowAds)
                {
                    TipsPanel.Instance.SetAdsData("金币不足", "观看广告获得2000金币", () =>
                    {
                        AdManager.Instance.PlayerAD(AdType.coinGift, CoinNotEnoughCallBack);
                    });
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                }
                else
                {
                    TipsPanel.Instance.SetData("提示", "金币不足");
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                }
                return;
            }
        }
        else
        {
            if (PlayerData.Instance.Exp >= price)
            {
                PlayerData.Instance.Exp -= price;
            }
            else
            {
                TipsPanel.Instance.SetData("提示", "钻石不足");
                UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                return;
            }
        }

        // Refreshing switches the button to Equip. The list's lock icons update through
        // RefreshGunItem on the next Show or OnResume.
        PlayerData.Instance.BuyGun(curGunID);
        RefreshGunInfo(curGunID);
    }

    /// <summary>
    /// 装备按钮
    /// </summary>
    public void EquipClick()
    {
        // The equip panel receives the selected gun before it is shown.
        EquipWeaponPanel.Instance.SetData(curGunID);
        UIManager.Instance.ShowPanel(PanelType.EquipWeaponPanel);
    }

    private void CoinNotEnoughCallBack(bool isSuccess)
    {
        // Only a successful ad adds 2000 coins; the purchase is not retried.
        if (isSuccess)
        {
            PlayerData.Instance.Coin += 2000;
        }
    }
}
