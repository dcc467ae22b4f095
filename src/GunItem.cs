/*
 * One selectable gun entry in the weapon list. It shows the gun's name and icon plus owned and
 * equipped markers read from PlayerData, dims or highlights itself on request, and forwards clicks
 * to WeaponPanel.SelectGun.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Library;

public class GunItem : BaseItem
{
    /// <summary>
    /// These flags mirror PlayerData for viewing in the inspector and are overwritten by every
    /// RefreshSelf.
    /// </summary>
    [SerializeField]
    private bool isEquip;
    [SerializeField]
    private bool isbuy;

    public Image gunIcon;
    public Image bg;
    public Image tagIcon;
    public Image lockIcon;
    public Image SelectGunIcon;
    public TextMeshProUGUI gunName;
    public TextMeshProUGUI gunTag;

    [HideInInspector]
    public int gunID;

    /// <summary>
    /// Set by Init; WeaponPanel picks which items a tab shows by comparing this value.
    /// </summary>
    [HideInInspector]
    public GunType gunType;

    public void Init(int gunID)
    {
        this.gunID = gunID;
        gunType = GunData.Instance.GetGunType(gunID);
        RefreshSelf();
    }

    /// <summary>
    /// Purchase and equip state are re-read on every call, so the tag shows only on equipped guns
    /// and the lock only on guns not yet bought.
    /// </summary>
    public void RefreshSelf()
    {
        gunName.text = LocalizationManager.Instance.GetText(StringUtils.Format("GunName_{0}", gunID));
        gunIcon.sprite = GunData.Instance.GetSprite(gunID);
        gunIcon.SetNativeSize();
        isbuy = PlayerData.Instance.GetGunIsBuy(gunID);
        isEquip = PlayerData.Instance.GetGunIsEquipped(gunID);
        gunTag.gameObject.SetActive(isEquip);
        tagIcon.gameObject.SetActive(isEquip);
        lockIcon.gameObject.SetActive(!isbuy);
    }

    /// <summary>
    /// The images fade to full or 0.3 alpha over 0.3 s, while the name switches at once.
    /// </summary>
    public void SetAlpha(bool isSelect)
    {
        gunIcon.DOFade(isSelect ? 1 : 0.3f, 0.3f);
        bg.DOFade(isSelect ? 1 : 0.3f, 0.3f);
        tagIcon.DOFade(isSelect ? 1 : 0.3f, 0.3f);

        gunName.alpha = isSelect ? 1 : 0.3f;

        SelectGunIcon.gameObject.SetActive(isSelect);
    }

    public override void OnItemClick()
    {
        base.OnItemClick();
        WeaponPanel.Instance.SelectGun(gunID);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Gun", new System.Collections.Generic.Dictionary<string, string>(){{"state", gunID.ToString()}});
    }
}
