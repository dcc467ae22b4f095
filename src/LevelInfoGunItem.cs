/*
 * A selectable gun entry. Init stores the gun ID, its type and whether it was bought, and a click
 * passes the item to LevelInfoPanel.SelectGunItem.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoGunItem : BaseItem
{

    public Image gunIcon;
    [HideInInspector]
    public int curGunID;
    [HideInInspector]
    public GunType gt;
    //是否购买
    public bool isBuy = false;

    public void Init(int gunID)
    {
        curGunID = gunID;
        // The type is the ID divided by 10 using integer division, so gun 23 has type 2.
        gt = (GunType)(gunID / 10);
        gunIcon.sprite = GunData.Instance.GetSprite(gunID);

        //是否购买
        isBuy = PlayerData.Instance.GetGunIsBuy(gunID);
        gunIcon.SetNativeSize();
    }

    public override void OnItemClick()
    {
        base.OnItemClick();
        LevelInfoPanel.Instance.SelectGunItem(this);
    }
    public void RefreshSelfInfo()
    {
        // ID 0 means the item has no gun, so no refresh happens. Otherwise Init runs again to
        // reread the purchase state and icon.
        if (curGunID == 0)
        {
            return;
        }
        Init(curGunID);
    }
}
