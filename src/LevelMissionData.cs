/*
 * Reads mission rows from the LevelMissionData table, including paired reward lists.
 */
using System;
using UnityEngine;

public class LevelMissionData : ICSVData<LevelMissionData>
{

    public LevelMissionData()
    {
        InitData("LevelMissionData");
    }

    public void RefreshData()
    {
        InitData("LevelMissionData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public int GetTargetDinosaurID(int id)
    {
        return GetPropertyToInt("TargetDinosaurID", id);
    }


    public RewardPropParam[] GetRewardPropParam(int id)
    {
        string strIDs = GetProperty("RewardPropID", id);
        // IDs and counts are pipe-separated and paired by position: "3|5" with "10|2" gives prop 3
        // x10 and prop 5 x2. The array is sized by the ID list, so extra counts are ignored and
        // fewer counts throw IndexOutOfRangeException.
        string[] ids = strIDs.Split('|');
        string strCounts = GetProperty("RewardPropCount", id);
        string[] counts = strCounts.Split('|');
        RewardPropParam[] rewardPropParamArray = new RewardPropParam[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            RewardPropParam data = new RewardPropParam();
            data.propID = int.Parse(ids[i]);
            // Each part must parse as int; an empty cell splits to one empty string and throws
            // FormatException.
            data.propCount = int.Parse(counts[i]);
            rewardPropParamArray[i] = data;
        }
        return rewardPropParamArray;
    }

    public string GetDesc(int id)
    {
        return GetProperty("PropDesc", id);
    }
}
