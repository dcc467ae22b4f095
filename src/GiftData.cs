/*
 * Reads gift rows from the GiftData table by int id and gathers them into GiftParam objects.
 * GiftParam's constructor pulls each value through GiftData.Instance and
 * LocalizationManager.Instance, so both must be ready before a GiftParam is created.
 */
using UnityEngine;

public class GiftData : ICSVData<GiftData>
{
    public GiftData()
    {
        InitData("GiftData");
    }

    public void RefreshData()
    {
        InitData("GiftData");
    }

    /// <summary>
    /// 获得name
    /// </summary>
    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    /// <summary>
    /// 获得icon
    /// </summary>
    public Sprite GetSprite(int ID)
    {
        var iconName = GetProperty("IconName", ID);
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
    }

    /// <summary>
    /// 获得描述
    /// </summary>
    public string GetDesc(int id)
    {
        return GetProperty("GiftDesc", id);
    }

    /// <summary>
    /// 获得礼包价格
    /// </summary>
    public int GetGiftPrice(int id)
    {
        return GetPropertyToInt("GiftPrice", id);
    }

    /// <summary>
    /// 获得礼包参数（里面包含了 name, desc, icon, price, payCode, type）
    /// </summary>
    public GiftParam GetGiftParam(int id)
    {
        // Builds a new GiftParam on every call, which reads all of its cells again.
        return new GiftParam(id);
    }

    /// <summary>
    /// 获得礼包code
    /// </summary>
    public int GetPayCode(int id)
    {
        return GetPropertyToInt("PayCode", id);
    }
}

public class GiftParam
{
    public int giftID;

    public string nameStr;
    public string descStr;
    public Sprite Sprite;
    public int giftPrice;
    public int payCode;

    public GiftType giftType;

    public GiftParam(int giftID)
    {
        this.giftID = giftID;
        this.nameStr = LocalizationManager.Instance.GetText(GiftData.Instance.GetName(giftID));
        // The description key is built from the id instead of being read from the GiftDesc column;
        // id 5 gives the key "GiftDesc_5".
        this.descStr = LocalizationManager.Instance.GetText(StringUtils.Format("GiftDesc_{0}", giftID));
        this.Sprite = GiftData.Instance.GetSprite(giftID);
        this.giftPrice = GiftData.Instance.GetGiftPrice(giftID);
        this.payCode = GiftData.Instance.GetPayCode(giftID);

        // A plain int-to-enum cast with no check, so an id with no matching GiftType member still
        // yields that numeric value.
        this.giftType= (GiftType)giftID;
    }
}
