/*
 * Panel for choosing which equip slot receives a selected gun. Init creates one EquipGunItem for
 * each entry in the player's equipped-gun array. SetData stores the selected gun ID. Show and the
 * exchange button pass that ID to every item along with its 1-based slot index. SetData therefore
 * has to run before Show; otherwise the previous value, or 0, is used, and with 0 a click only
 * closes the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class EquipWeaponPanel : BasePanel
{
    public static EquipWeaponPanel Instance;

    public TextMeshProUGUI title;

    public Transform equippedContainer;

    [HideInInspector]
    public int selectGunID;

    [HideInInspector]
    public List<EquipGunItem> equipGunItems = new List<EquipGunItem>();

    public override void Init()
    {
        base.Init();
        // Only the first panel initialized becomes the static Instance; later ones leave it
        // unchanged.
        if (Instance == null)
        {
            Instance = this;
        }
        for (int i = 0; i < PlayerData.Instance.playerData.WeaponInfo.equippedGunIDList.Length; i++)
        {
            EquipGunItem item = ResourcesManager.Instance.LoadUIItem("EquipGunItem").GetComponent<EquipGunItem>();
            item.transform.SetParent(equippedContainer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            equipGunItems.Add(item);
        }
    }

    public void SetData(int selectGunID)
    {
        this.selectGunID = selectGunID;
    }

    public override void Show()
    {
        base.Show();
        title.text = LocalizationManager.Instance.GetText("equip_01");
        int[] curEquippedGun = PlayerData.Instance.GetCurEquippedGun();
        // The items are indexed by the current equipped array, which relies on that array being no
        // longer than the equippedGunIDList used to create them in Init.
        for (int i = 0; i < curEquippedGun.Length; i++)
        {
            equipGunItems[i].Init(curEquippedGun[i], i + 1, selectGunID);
        }
    }

    public void ExchangeBtnClick()
    {
        PlayerData.Instance.ExchangeGun();
        int[] curEquippedGun = PlayerData.Instance.GetCurEquippedGun();
        for (int i = 0; i < curEquippedGun.Length; i++)
        {
            equipGunItems[i].Init(curEquippedGun[i], i + 1, selectGunID);
        }
    }

    public void CloseBtnClick()
    {
        UIManager.Instance.HidePanel();
    }
}
