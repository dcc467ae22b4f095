/*
 * Shows one weapon slot button. Init binds the slot to a gun ID, and 0 means an empty, disabled
 * slot. RefreshBulletCount redraws the clip/total text and the out-of-ammo tip for the slot's own
 * gun. When both clip and reserve are empty, each refresh adds to a counter, and from the second
 * such refresh an ad offer appears if ads are enabled. A successful ad refills both counts from
 * the gun's data. Clicking the slot disables its button and asks GameUIPanel to switch guns.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class GunCTItem : BaseItem
{
    public int curGunID;
    private bool isEquip = false;
    public Button button;
    public Image gunIcon;
    public TextMeshProUGUI bulletCount;
    private Gun gun;
    /// <summary>
    /// Counts refreshes seen while clip and reserve were both empty; only a successful ad refill
    /// resets it.
    /// </summary>
    private int shootReloadClickTimes = 0;//射击后无子弹后刷新按钮被点击的次数
    public GameObject notEnoughTip;
    public void Init(int gunID)
    {
        curGunID = gunID;
        // Any nonzero ID counts as equipped.
        isEquip = gunID != 0;
        if (isEquip)
        {
            gunIcon.gameObject.SetActive(true);
            bulletCount.gameObject.SetActive(true);
            gunIcon.sprite = GunData.Instance.GetSprite(gunID);
            gunIcon.SetNativeSize();
            // The gun is fetched only for an equipped slot, so an empty slot keeps gun null and
            // RefreshBulletCount skips it.
            gun = GameUIPanel.Instance.GetGun(gunID);
        }
        else
        {
            gunIcon.gameObject.SetActive(false);
            bulletCount.gameObject.SetActive(false);
            button.interactable = false;
        }
        this.RefreshBulletCount(curGunID);
    }

    //试图解决切枪时把子弹减半的问题。
    //原来代码的BUG是从gun warehouse中取出武器后，如果正好是存有子弹的那个武器，就会发生BUG。 不是存有子弹的武器则没事。
    public void RefreshBulletCount(int curGunID)
    {
        //按钮更新 2022/7/15
        notEnoughTip.SetActive(false);
        // The slot redraws only when the ID passed matches its own gun; a refresh for another gun
        // still hides the tip above but leaves the text as it is.
        if (isEquip && this.gun != null && this.curGunID == curGunID)
        {
            if (this.gun.curClip == 0 && this.gun.AllClipNum == 0) //弹筐里没有子弹，并且总子弹也没有了。
            {
                notEnoughTip.SetActive(true);//打开警告tip icon
            }
            //射击后无子弹，则显示每次看广告自动补充子弹
            if (BuildSetting.Instance.IsShowAds)
            {
                // The counter is checked before it is incremented below, so the first empty
                // refresh only counts and the prompt appears from the second one on.
                if (this.shootReloadClickTimes > 0 && this.gun.curClip <= 0 && this.gun.AllClipNum <= 0)
                {
                    TipsPanel.Instance.SetAdsData("子弹不足", "是否观看广告补充子弹", () =>
                    {
                        AdManager.Instance.PlayerAD(AdType.click_addGunClip, (isSuccess) =>
                         {
                             this.addGunClipCB(isSuccess);
                         });
                    },
                      null);
                    UIManager.Instance.ShowPanel(PanelType.TipsPanel);
                    //埋点
                    LorbetraSdkUtil.GetInstance().LogEvent("AD_AddBullet", new Dictionary<string, string>() {
                    {"times","1" }
                });
                }
            }

            if (this.gun.curClip <= 0 && this.gun.AllClipNum <= 0)
            {
                this.shootReloadClickTimes++;
            }
            
            //刷新子弹数量
            if (PlayerData.Instance.playerData.giftInfo.infiniteBulletEnable)
            {
                // With the infinite-bullet gift enabled, the reserve shows as ∞ and only the clip
                // count changes.
                this.bulletCount.text = StringUtils.Format("{0}/{1}", this.gun.curClip, "∞");
            }
            else
            {
                this.bulletCount.text = StringUtils.Format("{0}/{1}", this.gun.curClip, this.gun.AllClipNum);
            }
        }
    }
    private void addGunClipCB(bool isSuccess)
    {
        if (isSuccess)
        {
            // Both counts are set to the gun's configured maximums rather than added to.
            this.gun.AllClipNum = GunData.Instance.GetGunDataParam(this.gun.gunId).allClipNum;
            this.gun.curClip = GunData.Instance.GetGunDataParam(this.gun.gunId).cartridgeClipCapacity;
            this.bulletCount.text = StringUtils.Format("{0}/{1}", this.gun.curClip, this.gun.AllClipNum);
            this.shootReloadClickTimes = 0;//重置射击按钮点击次数
        }
    }

    #region 切枪操作
    //选中枪械 (更改：武器仓库的逻辑会在重载武器时自动执行。这里只需要进行切枪即可)
    public override void OnItemClick()
    {
        base.OnItemClick();
        // The button is disabled here so the slot can't be pressed again until
        // ResetBtnInteractable turns it back on.
        this.button.interactable = false;
        GameUIPanel.Instance.SwitchGun(this.curGunID);
    }

    public void ResetBtnInteractable()
    {
        button.interactable = true;
    }
    #endregion
}
