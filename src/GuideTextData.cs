/*
 * Reads the GuideTextData table row by row through the inherited ICSVData lookups, turning raw
 * cells into bools, ints, strings and enum values for each guide step. Most enum getters map an
 * empty cell to a fallback member before calling Enum.Parse. Non-empty text must match a member
 * name exactly, or Enum.Parse throws. GetNextID returns another row ID, which can be passed back
 * into these same getters.
 */
using System;
using UnityEngine;

public class GuideTextData : ICSVData<GuideTextData> {

    public GuideTextData()
    {
        // Loading errors are caught and only logged, so a failed load doesn't stop construction.
        try
        {
            InitData("GuideTextData");
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log(e.Message + e.StackTrace);
        }
    }

    public bool GetIsShowBG(int id)
    {
        // Only a cell value of exactly 1 counts as true; 0, 2 or any other integer gives false.
        return GetPropertyToInt("IsShowBG", id) == 1;
    }

    public string GetGuideText(int id)
    {
        return GetProperty("GuideText", id);
    }

    public string GetRoleSprite(int id)
    {
        return GetProperty("RoleSprite", id);
    }

    public int GetAwardPropID(int id)
    {
        return GetPropertyToInt("AwardPropID", id);
    }

    public int GetAwardPropCount(int id)
    {
        return GetPropertyToInt("AwardPropCount", id);
    }

    public RoleDir GetRoleDir(int id)
    {
        string str = GetProperty("RoleDir", id);
        if(string.IsNullOrEmpty(str))
        {
            return RoleDir.None;
        }
        RoleDir roleDir = (RoleDir)Enum.Parse(typeof(RoleDir), str);
        return roleDir;
    }

    public ClickType GetClickType(int id)
    {
        string str = GetProperty("ClickType", id);
        // This getter has no empty-cell fallback, so an empty or unmatched ClickType cell makes
        // Enum.Parse throw.
        ClickType clickType = (ClickType)Enum.Parse(typeof(ClickType), str);
        return clickType;
    }

    public ShowType GetShowType(int id)
    {
        string str = GetProperty("ShowType",id);
        if(string.IsNullOrEmpty(str))
        {
            return ShowType.None;
        }
        ShowType showType = (ShowType)Enum.Parse(typeof(ShowType), str);
        return showType;
    }

    public MaskType GetMaskType(int id)
    {
        string str = GetProperty("MaskType", id);
        if(string.IsNullOrEmpty(str))
        {
            return MaskType.None;
        }
        MaskType maskType = (MaskType)Enum.Parse(typeof(MaskType), str);
        return maskType;
    }

    public DialogDir GetDialogDir(int id)
    {
        string str = GetProperty("DialogDir", id);
        if (string.IsNullOrEmpty(str))
        {
            // An empty cell defaults to Mid rather than to a None member.
            return DialogDir.Mid;
        }
        DialogDir dir = (DialogDir)Enum.Parse(typeof(DialogDir), str);
        return dir;
    }

    public FingerType GetFingerType(int id)
    {
        string str = GetProperty("FingerType", id);
        if (string.IsNullOrEmpty(str))
        {
            return FingerType.None;
        }
        FingerType type = (FingerType)Enum.Parse(typeof(FingerType), str);
        return type;
    }

    /// <summary>
    /// 表中是否存在ShowType数据
    /// </summary>
    /// <param name="id">Identifier.</param>
    public bool HaveShowType(int id)
    {
        // This is the same empty test for which GetShowType returns ShowType.None.
        string str = GetProperty("ShowType", id);
        return !string.IsNullOrEmpty(str);
    }
    

    public string GetEvent(int id)
    {
        return GetProperty("Event",id);
    }

    public string GetClickAction(int id)
    {
        return GetProperty("ClickAction", id);
    }

    public int GetNextID(int id)
    {
        int nextID = GetPropertyToInt("NextID", id);
        return nextID;
    }
    

    public GuideInfo GetGuideInfo(int id, RectTransform trans)
    {
        // Builds the info from the id and target transform only; no table cells are read here.
        GuideInfo info = new GuideInfo(id, trans);
        return info;
    }
}
