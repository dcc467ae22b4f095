/*
 * Shows one purchasable gift offer and grants its contents once it is paid for. Init looks up the
 * gift's GiftParam by id and fills the labels. Show then uses the gift type and the player's saved
 * gift flags to decide whether the buy button is usable. BuyClick either opens GiftPanel for the
 * gift type, when the build's giftVersionType is ShenHe, or starts a platform payment whose
 * callback, PayCB, grants the coins, skill points, guns or feature flags. Init must run before
 * Show or BuyClick, because both read giftParam.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using LitJson;
using DG.Tweening;

public class GiftItem : MonoBehaviour
{
    public TextMeshProUGUI giftName;
    public TextMeshProUGUI giftTitle;
    public TextMeshProUGUI giftDesc;
    public TextMeshProUGUI priceText;
    public TextMeshProUGUI giftNum;
    public Image giftIcon;
    public GiftParam giftParam;
    public Button buyBtn;
   
    /// <summary>
    /// Fills the labels from the gift's data. The price is giftPrice followed by the localized
    /// currency suffix, so a price of 6 shows "6" plus that suffix. giftNum shows the raw id, and
    /// SetNativeSize resizes the icon to the sprite's own pixel size.
    /// </summary>
    public void Init(int id)
    {
        giftParam = SingletonBase<GiftData>.Instance.GetGiftParam(id);
        giftName.text = giftParam.nameStr;
        giftTitle.text = SingletonMonoBehaviour<LocalizationManager>.Instance.GetText("礼包描述");
        giftDesc.text = giftParam.descStr;
        priceText.text = giftParam.giftPrice.ToString() + SingletonMonoBehaviour<LocalizationManager>.Instance.GetText("元");
        giftNum.text = id.ToString();
        giftIcon.sprite = giftParam.Sprite;
        giftIcon.SetNativeSize();
    }

    /// <summary>
    /// Recomputes whether the gift can be bought each time it runs. Coin and skill point packs are
    /// always buyable here. InfiniteBullet, MapTips and Weapon are buyable only while their enable
    /// flag is false. Any type not listed falls through with canBuy still false.
    /// </summary>
    public void Show()
    {
        bool canBuy = false;
        switch (giftParam.giftType)
        {
            case GiftType.Coin_20000:
            case GiftType.Coin_100000:
            case GiftType.Coin_50000:
            case GiftType.SkillPoint_5:
            case GiftType.SkillPoint_20:
                canBuy = true;
                break;
            case GiftType.InfiniteBullet:
                canBuy = !SingletonBase<PlayerData>.Instance.playerData.giftInfo.infiniteBulletEnable;
                break;
            case GiftType.MapTips:
                canBuy = !SingletonBase<PlayerData>.Instance.playerData.giftInfo.mapTipsEnable;
                break;
            case GiftType.Weapon:
                canBuy = !SingletonBase<PlayerData>.Instance.playerData.giftInfo.weaponEnable;
                break;
        }
        // A buyable gift gets the "btn-lv2" sprite and its price. Otherwise the button gets
        // "btn-hui", is made non-interactable and shows the localized already-bought text.
        buyBtn.GetComponent<Image>().sprite = canBuy ? MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "btn-lv2") : MonoSingletonBase<AtlasManager>.Instance.GetSprite(AtlasType.UIAtlas, "btn-hui");
        buyBtn.interactable = canBuy;
        // buyBtn needs a child named PriceText; if Find returns null, GetComponent throws.
        buyBtn.transform.Find("PriceText").GetComponent<TextMeshProUGUI>().text = canBuy ? giftParam.giftPrice.ToString() + SingletonMonoBehaviour<LocalizationManager>.Instance.GetText("元") : SingletonMonoBehaviour<LocalizationManager>.Instance.GetText("已购买");
    }

    /// <summary>
    /// In the ShenHe mode no payment is made, and GiftPanel is given the gift type and shown
    /// instead. Otherwise the gift's payCode is sent to the platform pay manager, and its boolean
    /// result is passed to PayCB.
    /// </summary>
    public void BuyClick()
    {

        if (BuildSetting.Instance.giftVersionType == GiftVersionType.ShenHe)
        {
            GiftPanel.Instance.SetData(giftParam.giftType);
            MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.GiftPanel);
        }
        else
        {
            PayBuild.PayBuildPayManage.Instance.PlatformPay(giftParam.payCode, (result) => {
                PayCB(result);
            });
        }
    }

    /// <summary>
    /// Does nothing when the payment fails. On success each type sets its giftInfo flag and grants
    /// its content: coin packs add 20000, 50000 or 100000 coins, and skill point packs add 5 or 20
    /// points. InfiniteBullet and MapTips only turn on their flag. Setting the enable flags is what
    /// makes Show grey out the button the next time it runs.
    /// </summary>
    private void PayCB(bool isSuccess)
    {
        if (isSuccess)
        {
            switch (giftParam.giftType)
            {
                case GiftType.Coin_20000:
                    AddCoinNum(20000);
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.coin20000BuyState = true;
                    break;
                case GiftType.Coin_100000:
                    AddCoinNum(100000);
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.coin100000BuyState = true;
                    break;
                case GiftType.InfiniteBullet:
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.infiniteBulletEnable = true;
                    TipsPanel.Instance.SetData("提示", "购买成功");
                    MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.MapTips:
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.mapTipsEnable = true;
                    TipsPanel.Instance.SetData("提示", "购买成功");
                    MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.Coin_50000:
                    AddCoinNum(50000);
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.coin50000BuyState = true;
                    break;
                case GiftType.SkillPoint_5:
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.skillPoint5 = true;
                    AddSkillPoint(5);
                    break;
                case GiftType.Weapon:
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.weaponEnable = true;
                    // Weapon unlocks every gun listed in GunData. The ids are strings, so
                    // int.Parse throws on any id that is not numeric.
                    List<string> gunIDs = SingletonBase<GunData>.Instance.GetIDList();
                    for (int i = 0; i < gunIDs.Count; i++)
                    {
                        SingletonBase<PlayerData>.Instance.BuyGun(int.Parse(gunIDs[i]));
                    }

                    TipsPanel.Instance.SetData("提示", "购买成功");
                    MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.SkillPoint_20:
                    SingletonBase<PlayerData>.Instance.playerData.giftInfo.skillPoint20 = true;
                    AddSkillPoint(20);
                    break;
            }
        }
    }


    /// <summary>
    /// Adds num to the player's coins, then opens TipsPanel with the coin-pack title key, an empty
    /// body and num passed as its last argument.
    /// </summary>
    private void AddCoinNum(int num)
    {
        SingletonBase<PlayerData>.Instance.Coin += num;
        TipsPanel.Instance.SetData("金币礼包", string.Empty, null, null, num);
        MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TipsPanel);
    }

    /// <summary>
    /// Adds num to ExtSkillPoint and shows a tip whose body is formatted with num, so 5 puts "5" at
    /// the start of the message.
    /// </summary>
    private void AddSkillPoint(int num)
    {
        SingletonBase<PlayerData>.Instance.ExtSkillPoint += num;
        TipsPanel.Instance.SetData("技能点礼包", string.Format("{0}点技能点购买成功", num));
        MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.TipsPanel);

    }

}
