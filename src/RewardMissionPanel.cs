/*
 * Hosts three reward-mission slots. Init creates them once, and Show and OnResume re-run each
 * slot's Init so unlock and mission state follow current player data, while Hide stops their
 * countdown ticks. Showing, resuming and hiding each request an ad of the matching type.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class RewardMissionPanel : BasePanel
{
    /// <summary>
    /// 任务的列表容器
    /// </summary>
    public Transform itemContainer;

    List<RewardMissionItem> rewardMissionItems = new List<RewardMissionItem>();

    public override void Init()
    {
        base.Init();
        // Slots are numbered 1 to 3, matching the cases in GetItemUnlockLevel.
        for (int i = 0; i < 3; i++)
        {
            RewardMissionItem item = ResourcesManager.Instance.LoadUIItem("RewardMissionItem").GetComponent<RewardMissionItem>();
            item.transform.SetParent(itemContainer);
            item.transform.localPosition = Vector3.zero;
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;
            int unlockLevel = GetItemUnlockLevel(i + 1);
            item.Init(i + 1, unlockLevel);

            rewardMissionItems.Add(item);
        }
    }

    public override void Show()
    {
        base.Show();
        RefreshAllItem();
        AdManager.Instance.PlayerAD(AdType.open_mission_page);
        LorbetraSdkUtil.GetInstance().LogEvent("Ui_Mission", new Dictionary<string, string>() {
          { "times","5"}
        });
    }

    public override void OnResume()
    {
        base.OnResume();
        RefreshAllItem();
        AdManager.Instance.PlayerAD(AdType.open_mission_page);
    }

    public override void Hide()
    {
        base.Hide();
        for (int i = 0; i < rewardMissionItems.Count; i++)
        {
            rewardMissionItems[i].Hide();
        }
        AdManager.Instance.PlayerAD(AdType.RewardMissionPanel_Hide);
    }
    void RefreshAllItem()
    {
        for (int i = 0; i < rewardMissionItems.Count; i++)
        {
            int unlockLevel = GetItemUnlockLevel(i + 1);
            rewardMissionItems[i].Init(i + 1, unlockLevel);
        }
    }

    /// <summary>
    /// Slot 1 unlocks at level 3, slot 2 at 7 and slot 3 at 15; any other id gets 0.
    /// </summary>
    public int GetItemUnlockLevel(int id)
    {
        switch (id)
        {
            case 1:
                return 3;
            case 2:
                return 7;
            case 3:
                return 15;
        }
        return 0;
    }
}
