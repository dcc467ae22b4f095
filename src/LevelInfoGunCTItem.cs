/*
 * One slot in the list of replacement guns. Init fills it from a gun ID and the slot index, and a
 * click passes both to LevelInfoPanel.ChangeGunBtnClick so the panel knows which slot to change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoGunCTItem : BaseItem
{

    public TextMeshProUGUI gunName;
    public TextMeshProUGUI changeBtnText;
    public Image icon;
    public Image numIcon;
    private int curGunID;
    private int ctIndex; //当前第几个替换武器

    public void Init(int gunID, int ctIndex)
    {
        this.curGunID = gunID;
        this.ctIndex = ctIndex;
        // A gun ID of 0 marks an empty slot, which hides the name and replace button. The icon and
        // slot number are still set below, with sprite lookup done for ID 0.
        bool isNullCt = gunID == 0;//是否是空的替换枪

        if (isNullCt)
        {
            gunName.gameObject.SetActive(false);
            changeBtnText.transform.parent.gameObject.SetActive(false);
        }
        else
        {
            gunName.gameObject.SetActive(true);
            changeBtnText.transform.parent.gameObject.SetActive(true);
            gunName.text = LocalizationManager.Instance.GetText(StringUtils.Format("GunName_{0}", gunID));
            changeBtnText.text = LocalizationManager.Instance.GetText("替换");
        }

        this.icon.sprite = GunData.Instance.GetSprite(gunID);
        this.icon.SetNativeSize();

        // The slot number badge is picked by index, so index 2 loads "wuqiwz-2".
        this.numIcon.sprite = AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, StringUtils.Format("wuqiwz-{0}", ctIndex));
    }

    public override void OnItemClick()
    {
        base.OnItemClick();

        LevelInfoPanel.Instance.ChangeGunBtnClick(this.curGunID, ctIndex);
    }
}
