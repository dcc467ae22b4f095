/*
 * One equip slot in the weapon equip panel. Init shows either an empty-slot background or the
 * gun's icon and localized name. It also stores the slot index and the candidate gun, so a click
 * can equip that gun into this slot and then close the panel.
 */
using TMPro;
using UnityEngine.UI;

public class EquipGunItem : BaseItem
{
    public Image icon;

    public Image bg;

    public Image tips;

    public TextMeshProUGUI gunName;

    private int nextGunID;

    private int ctIndex;

    public void Init(int gunID, int ctIndex, int nextGunID)
    {
        this.ctIndex = ctIndex;
        this.nextGunID = nextGunID;
        tips.sprite = ctIndex == 1 ? AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "sanjiao-h-1") : AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "sanjiao-h-2");
        // A gun ID of 0 marks an empty slot, so the icon and name are hidden. For any other ID
        // they are shown again, because items are re-initialized in place.
        if (gunID == 0)
        {
            bg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-wuzhuangbei");
            bg.SetNativeSize();
            icon.gameObject.SetActive(false);
            gunName.gameObject.SetActive(false);
        }
        else
        {
            icon.sprite = GunData.Instance.GetSprite(gunID);
            icon.SetNativeSize();
            gunName.text = LocalizationManager.Instance.GetText(StringUtils.Format("GunName_{0}", gunID));
            bg.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-zzbwk");
            bg.SetNativeSize();
            icon.gameObject.SetActive(true);
            gunName.gameObject.SetActive(true);
        }
    }

    public override void OnItemClick()
    {
        base.OnItemClick();
        // With nextGunID 0 nothing is equipped, but the panel is still closed.
        if (nextGunID != 0)
        {
            PlayerData.Instance.EquipGun(nextGunID, ctIndex);
        }
        UIManager.Instance.HidePanel();
    }
}
