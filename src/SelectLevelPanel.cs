/*
 * Shows one chapter's levels using a fixed set of LevelItem objects, which are re-parented into
 * the chosen chapter's slots and re-initialized on each refresh. Show picks the starting chapter
 * from the saved page or, when none is saved, from the highest unlocked level. ChangeTab switches
 * chapters and saves the page. After each refresh a highlight effect is placed on the chapter's
 * newest unlocked slot, with a separate effect for slot 8.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SelectLevelPanel : BasePanel
{
    public Transform levelItemContainer;

    /// <summary>
    /// Set by the first Init only; later instances leave it unchanged.
    /// </summary>
    public static SelectLevelPanel Instance = null;
    private int curChapterID = 1;
    [HideInInspector]
    public List<LevelItem> levelItems = new List<LevelItem>();

    public List<Toggle> toggles = new List<Toggle>();

    public GameObject freeLevelEffect;
    public GameObject commonLevelEffect;

    public override void Init()
    {
        base.Init();
        if (Instance == null)
        {
            Instance = this;
        }
        List<int> levelIDList = LevelUIData.Instance.GetChapterIDList(curChapterID);
        // Items are built once from chapter 1's level list, and each sits in the matching child
        // slot of that chapter's container.
        for (int i = 0; i < levelIDList.Count; i++)
        {
            LevelItem item = ResourcesManager.Instance.LoadUIItem("LevelItem").GetComponent<LevelItem>();
            item.Init(levelIDList[i], i);
            item.transform.SetParent(levelItemContainer.GetChild(curChapterID - 1).GetChild(i));
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            //添加进数据列表
            levelItems.Add(item);
        }

        // The first level item carries the guide marker with ID 102.
        GuideInfoCollect guide = levelItems[0].gameObject.AddComponent<GuideInfoCollect>();
        guide.guideID = 102;
        guide.Init();
    }

    public override void Show()
    {
        base.Show();
        // Level IDs carry the chapter in the hundreds: with 205 as the highest unlocked level,
        // chapter 2's toggle at index 1 is switched on.
        if (PublicSceneObj.Instance.levelOldPageID == 0)
        {
            int unlockMax = PlayerData.Instance.GetMaxUnlockLevelID();
            int chapterIndex = unlockMax / 100;
            toggles[chapterIndex - 1].isOn = true;
        }
        else
        {
            toggles[PublicSceneObj.Instance.levelOldPageID - 1].isOn = true;
        }

        RefreshLevelItem(curChapterID);
        AdManager.Instance.PlayerAD(AdType.open_choose_level);
    }
    public override void OnResume()
    {
        base.OnResume();
        RefreshLevelItem(curChapterID);
        AdManager.Instance.PlayerAD(AdType.open_choose_level);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.SelectLevelPanel_Hide);
    }

    public void RefreshLevelItem(int chapterID)
    {
        curChapterID = chapterID;
        List<int> levelIDList = LevelUIData.Instance.GetChapterIDList(curChapterID);
        // Reuses the items built in Init, so each chapter needs at least as many level IDs and
        // slot children as there are items.
        for (int i = 0; i < levelItems.Count; i++)
        {
            levelItems[i].transform.SetParent(levelItemContainer.GetChild(chapterID - 1).GetChild(i));
            levelItems[i].transform.localPosition = Vector3.zero;
            levelItems[i].Init(levelIDList[i], i);
            levelItems[i].ShowAnim();
        }

        UIBackGroundController.Instance.SetBackGround(GetPageBgName(chapterID));

        freeLevelEffect.SetActive(false);
        commonLevelEffect.SetActive(false);
        //最新关卡光效
        int effectSlot = GetCurChapterMaxLevelSlot(chapterID);
        // 0 means the chapter lies beyond the highest unlocked one, so no highlight is shown.
        if (effectSlot == 0)
            return;
        // Slot 8, returned for earlier chapters and for a level ending in 08 in the current
        // chapter, uses the free-level effect. Other slots get the common effect raised by 13.5,
        // matching the current-level background offset in LevelItem.
        if (effectSlot == 8)
        {
            freeLevelEffect.SetActive(true);
            commonLevelEffect.SetActive(false);
            freeLevelEffect.transform.SetParent(levelItems[effectSlot - 1].transform);
            freeLevelEffect.transform.localPosition = Vector3.zero;
            freeLevelEffect.transform.localEulerAngles = Vector3.zero;
            freeLevelEffect.transform.localScale = Vector3.one;
        }
        else
        {
            freeLevelEffect.SetActive(false);
            commonLevelEffect.SetActive(true);
            commonLevelEffect.transform.SetParent(levelItems[effectSlot - 1].transform);
            commonLevelEffect.transform.localPosition = new Vector3(0, 13.5f, 0);
            commonLevelEffect.transform.localEulerAngles = Vector3.zero;
            commonLevelEffect.transform.localScale = Vector3.one;
        }

    }

    string GetPageBgName(int chapterID)
    {
        switch (chapterID)
        {
            case 1:
                return "bg-senlin";
            case 2:
                return "bg-shamo";
            case 3:
                return "bg-zhaoze";
        }
        // Chapters other than 1 to 3 get an empty background name.
        return string.Empty;
    }

    public override void ChangeTab(int tabIndex)
    {
        RefreshLevelItem(tabIndex);
        // The page is saved so the next Show reopens this chapter.
        PublicSceneObj.Instance.levelOldPageID = tabIndex;
        AdManager.Instance.PlayerAD(AdType.action_change_chapter);
    }

    /// <summary>
    /// Example: with 205 as the highest unlocked level the max chapter is 2, so chapter 1 returns
    /// 8, chapter 2 returns 5 and chapter 3 returns 0.
    /// </summary>
    int GetCurChapterMaxLevelSlot(int chapterID)
    {
        int maxLevelID = PlayerData.Instance.GetMaxUnlockLevelID();
        int maxChapterID = maxLevelID / 100;
        if (chapterID < maxChapterID)
        {
            return 8;
        }
        else if (chapterID == maxChapterID)
        {
            return maxLevelID % 100;
        }
        return 0;
    }
}
