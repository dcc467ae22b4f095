/*
 * Shows a purchasable gift pack and completes its purchase. SetData must run first. It stores the
 * gift id and picks which button container is visible from the build's gift version setting. It
 * then calls SetGiftInfoData, which fills the sprites, texts, color and touch sizes from that
 * version's gift info list. BuyClick sends the stored id's pay code to the platform pay manager.
 * When payment succeeds, PayCB grants the reward for that same id, sets the matching flag in
 * player data and usually opens the tips panel. Hiding the panel requests an ad.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class GiftPanel : BasePanel
{
    public Image titleImage;
    public Image content1Image;
    public Image content2Image;
    public Image icon;
    public TextMeshProUGUI tips;

    public TextMeshProUGUI buyBtnText;
    public TextMeshProUGUI propText;

    public TextMeshProUGUI shenheBtnText;

    /// <summary>
    /// 审核按钮容器
    /// </summary>
    public Transform shenheBtnContainer;

    /// <summary>
    /// 礼包按钮容器
    /// </summary>
    public Transform giftBtnContainer;

    public Button buyBtn;
    public Button closeBtn;

    /// <summary>
    /// 购买按钮特效
    /// </summary>
    public GameObject buyBtnFx;
    /// <summary>
    /// 手指UI
    /// </summary>
    public GameObject finger;
    /// <summary>
    /// 当前礼包的id
    /// </summary>
    private int curGiftID;
    /// <summary>
    /// Set only by the first panel whose Init runs; a later panel's Init leaves the existing
    /// reference in place.
    /// </summary>
    public static GiftPanel Instance = null;
    public override void Init()
    {
        base.Init();
        if (Instance == null)
        {
            Instance = this;
        }
    }
    /// <summary>
    /// 传数据
    /// </summary>
    /// <param name="giftType"></param>
    public void SetData(GiftType giftType)
    {
        // Kept so that BuyClick and PayCB later act on the gift currently shown; if BuyClick runs
        // before any SetData call, it uses id 0.
        curGiftID = (int)giftType;
        //根据方案类型判断是否显示按钮
        if(BuildSetting.Instance.giftVersionType==GiftVersionType.ShenHe)
         {
            // In the ShenHe version only the shenhe container is visible, and the button effect
            // and finger are always hidden.
            shenheBtnContainer.gameObject.SetActive(true);
            giftBtnContainer.gameObject.SetActive(false);

            buyBtnFx.SetActive(false);
            finger.SetActive(false);
        }
        else
        {
            shenheBtnContainer.gameObject.SetActive(false);
            giftBtnContainer.gameObject.SetActive(true);

            // In every other version the effect and finger follow the two build flags
            // independently.
            buyBtnFx.SetActive(BuildSetting.Instance.btnFxEnable);
            finger.SetActive(BuildSetting.Instance.btnFingerEnable);

        }
        //设置礼包信息
        SetGiftInfoData(giftType);
    }
    /// <summary>
    /// 设置礼包内容信息
    /// </summary>
    /// <param name="giftType"></param>
    private void SetGiftInfoData(GiftType giftType)
    {
        int typeInt = (int)giftType;
        BaseGiftVersionParam giftVersionParam = PlayerData.Instance.GetGiftVersionParam(BuildSetting.Instance.giftVersionType);
        // The enum value minus one is used as the list index, so a gift type with value 1 reads
        // entry 0. A value of 0, or one past the list's count, throws.
        BaseGiftInfoParam giftInfoParam = giftVersionParam.giftInfoParams[typeInt - 1];
        // Only the title and the two content sprites depend on the type; a type not listed here
        // keeps the sprites from the previous gift.
        switch (giftType)
        {
            case GiftType.Coin_20000:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-jblb");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "sljb");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "gmbc");
                break;
            case GiftType.Coin_100000:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-dljb");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "hljb");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "gmbc");
                break;
            case GiftType.InfiniteBullet:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-wxzd");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "wxhl");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "cxsc");
                break;
            case GiftType.MapTips:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-dtts");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "gkdt");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "jzdw");
                break;
            case GiftType.Coin_50000:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-jbbc");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "dljb");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "gmbc");
                break;
            case GiftType.Weapon:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-wqlb");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "wqdq");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "gmjs");
                break;
            case GiftType.SkillPoint_5:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-zjdlb");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "zjbc");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "zyxz");
                break;
            case GiftType.SkillPoint_20:
                titleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bt-zjds");
                content1Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "tfjt");
                content2Image.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "zjdm");
                break;
        }
        //物品图片
        icon.sprite = GiftData.Instance.GetSprite(typeInt);
        // Resizes the icon to the sprite's own pixel size, so icons of different gifts keep their
        // own proportions.
        icon.SetNativeSize();

        //购买按钮文本
        buyBtnText.text = giftInfoParam.btnText.Replace("X", GiftData.Instance.GetGiftPrice(curGiftID).ToString());
        shenheBtnText.text = giftInfoParam.btnText.Replace("X", GiftData.Instance.GetGiftPrice(curGiftID).ToString());

        // Expects four comma-separated floats r,g,b,a in the range 0–1, with dot decimals in any
        // locale, for example "1,0.5,0,1". Fewer parts throw. The result colors the tips text.
        string[] colorParts = giftInfoParam.btnTextColor.Split(',');
        tips.color = new Color(float.Parse(colorParts[0], CultureInfo.InvariantCulture), float.Parse(colorParts[1], CultureInfo.InvariantCulture), float.Parse(colorParts[2], CultureInfo.InvariantCulture), float.Parse(colorParts[3], CultureInfo.InvariantCulture));

        //礼包内容文本
        propText.text = giftInfoParam.giftContent;

        //购买按钮点击范围
        string[] clickBtnRange = giftInfoParam.buyBtnTouchSize.Split(',');
        // Expects "width,height" as integers; for example "400,150" gives a sizeDelta of
        // (400,150), which widens the clickable area. Fewer than two parts, or non-integer parts,
        // throw.
        buyBtn.rectTransform().sizeDelta = new Vector2(int.Parse(clickBtnRange[0]), int.Parse(clickBtnRange[1]));

        //关闭按钮点击范围
        string[] closeBtnRange = giftInfoParam.closeBtnTouchSize.Split(',');
        // Same format and rules as the buy button size above.
        closeBtn.rectTransform().sizeDelta = new Vector2(int.Parse(closeBtnRange[0]), int.Parse(closeBtnRange[1]));

        //设置小标题
        tips.text = giftInfoParam.rechargeTip;
        // Text and size are applied after the color set above, so all three come from the same
        // gift info entry.
        tips.fontSize = (float)giftInfoParam.rechatgeTipSize;

    }
    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();

        // Runs after base.Hide each time this override is called, with no completion callback.
        AdManager.Instance.PlayerAD(AdType.GiftPanel_Hide, null);
    }
    /// <summary>
    /// 购买按钮点击
    /// </summary>
    public void BuyClick()
    {
        // Relies on curGiftID set by SetData; the pay code is looked up, not derived.
        int payCode = GiftData.Instance.GetPayCode(curGiftID);
        PayBuild.PayBuildPayManage.Instance.PlatformPay(payCode, (result) =>
        {
            // The pay manager reports a bool, which is forwarded unchanged.
            PayCB(result);
        });
    }

    /// <summary>
    /// 购买回调
    /// </summary>
    /// <param name="isSuccess"></param>
    private void PayCB(bool isSuccess)
    {
        // On failure nothing is granted and the panel stays as it is.
        if (isSuccess)
        {
            // The panel is hidden before the reward is granted, so the tips panel opened by each
            // branch comes after it.
            UIManager.Instance.HidePanel();
            switch ((GiftType)curGiftID)
            {
                case GiftType.Coin_20000:
                    AddCoinNum(20000);
                    // Coin gifts add coins through AddCoinNum, which also shows the tips panel,
                    // and then record their buy state.
                    PlayerData.Instance.playerData.giftInfo.coin20000BuyState = true;
                    break;
                case GiftType.Coin_100000:
                    AddCoinNum(100000);
                    PlayerData.Instance.playerData.giftInfo.coin100000BuyState = true;
                    break;
                case GiftType.InfiniteBullet:
                    PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable = true;
                    TipsPanel.Instance.SetData("提示", "购买成功");
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.MapTips:
                    PlayerData.Instance.playerData.giftInfo.mapTipsEnable = true;
                    TipsPanel.Instance.SetData("提示", "购买成功");
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.Coin_50000:
                    AddCoinNum(50000);
                    PlayerData.Instance.playerData.giftInfo.coin50000BuyState = true;
                    break;
                case GiftType.Weapon:
                    PlayerData.Instance.playerData.giftInfo.weaponEnable = true;
                    // Gun ids are stored as strings and parsed here; every id in the list is
                    // bought, and a non-numeric id throws partway through the loop.
                    List<string> weaponIdList= GunData.Instance.GetIDList();
                    for (int i = 0; i < weaponIdList.Count; i++)
                    {
                        PlayerData.Instance.BuyGun(int.Parse(weaponIdList[i]));
                    }
                    TipsPanel.Instance.SetData("提示", "购买成功");
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                    break;
                case GiftType.SkillPoint_5:
                    // Skill point gifts set their flag first, then add points and show their own
                    // tip.
                    PlayerData.Instance.playerData.giftInfo.skillPoint5 = true;
                    AddSkillPoint(5);
                    break;
                case GiftType.SkillPoint_20:
                    PlayerData.Instance.playerData.giftInfo.skillPoint20 = true;
                    AddSkillPoint(20);
                    break;
            }

        }
    }
    /// <summary>
    /// 增加金币数量
    /// </summary>
    /// <param name="num"></param>
    private void AddCoinNum(int num)
    {
        // Adds to the stored total. The tip is shown with an empty message, and the amount is
        // passed as the fifth argument.
        PlayerData.Instance.Coin += num;
        TipsPanel.Instance.SetData("金币礼包", string.Empty,null,null,num);
        UIManager.Instance.ShowPanel(PanelType.TipsPanel);
    }
    /// <summary>
    /// 增加技能点
    /// </summary>
    /// <param name="num"></param>
    private void AddSkillPoint(int num)
    {
        // Adds to ExtSkillPoint; the tip message includes the amount, so 5 gives "5点技能点购买成功".
        PlayerData.Instance.ExtSkillPoint += num;
        TipsPanel.Instance.SetData("技能点礼包",$"{num}点技能点购买成功");
        UIManager.Instance.ShowPanel(PanelType.TipsPanel);
    }
    /// <summary>
    /// 关闭按钮点击
    /// </summary>
    public void CloseBtnClick()
    {
        // Closes through UIManager.
        UIManager.Instance.HidePanel();
    }
}
