/*
 * Reads reward-mission rows and assembles them into RewardMissionParam objects. Name and
 * description come from localization keys built from the mission ID rather than from the table.
 * GetLimitLevelParams builds a param for every row and keeps those whose LimitLevel is at or below
 * a level ID. GetCurRandomMissionParam picks one of those at random for the player's highest
 * unlocked level, and re-rolls when it matches the mission passed in.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RewardMissionData : ICSVData<RewardMissionData>
{

    public RewardMissionData()
    {
        InitData("RewardMissionData");
    }

    public void RefreshData()
    {
        InitData("RewardMissionData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public int GetTargetDinosaurID(int id)
    {
        return GetPropertyToInt("TargetDinosaurID", id);
    }

    public int GetTargetDinosaurCount(int id)
    {
        return GetPropertyToInt("TargetDinosaurCount", id);
    }

    public Sprite GetDinosaurIcon(int id)
    {
        string iconName = GetProperty("IconName",id);
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas,iconName);
    }

    public MissionType GetMissionType(int id)
    {
        string missionType = GetProperty("MissionType",id);
        return (MissionType)Enum.Parse(typeof(MissionType),missionType);
    }

    public RewardPropParam[] GetRewardPropParam(int id)
    {
        string strIDs = GetProperty("RewardPropID", id);
        // IDs and counts are pipe-separated and matched by index, with the array sized by the ID
        // list.
        string[] ids = strIDs.Split('|');
        string strCounts = GetProperty("RewardPropCount", id);
        string[] counts = strCounts.Split('|');
        RewardPropParam[] rewardPropParamArray = new RewardPropParam[ids.Length];
        for (int i = 0; i < ids.Length; i++)
        {
            RewardPropParam data = new RewardPropParam();
            data.propID = int.Parse(ids[i]);
            data.propCount = int.Parse(counts[i]);
            rewardPropParamArray[i] = data;
        }
        return rewardPropParamArray;
    }

    public string GetDesc(int id)
    {
        return GetProperty("PropDesc", id);
    }

    public int GetLimitLevel(int id)
    {
        return GetPropertyToInt("LimitLevel",id);
    }

    public RewardMissionParam GetMissionParam(int id)
    {
        RewardMissionParam param = new RewardMissionParam();
        param.missionID = id;
        // Name and description come from keys like RewardMissionName_7 and RewardMissionDesc_7,
        // not from the Name or PropDesc columns.
        param.missionName = LocalizationManager.Instance.GetText(StringUtils.Format("RewardMissionName_{0}", id));
        param.targetDinosaurID = GetTargetDinosaurID(id);
        param.rewardPropParams = GetRewardPropParam(id);
        param.desc = LocalizationManager.Instance.GetText(StringUtils.Format("RewardMissionDesc_{0}", id));
        param.limitLevel = GetLimitLevel(id);
        param.targetDinosaurCount = GetTargetDinosaurCount(id);
        param.dinosaurIcon = GetDinosaurIcon(id);
        return param;
    }

    private List<RewardMissionParam> GetLimitLevelParams(int LevelID)
    {
        List<RewardMissionParam> list = new List<RewardMissionParam>();
        // Iterates the inherited idList and fully builds each param, including its sprite, before
        // filtering.
        for (int i=0;i<idList.Count;i++)
        {
            RewardMissionParam param = GetMissionParam(int.Parse(idList[i]));
            // The comparison is inclusive: with LevelID 5, missions limited to 5 or below qualify.
            if(param.limitLevel <= LevelID)
            {
                list.Add(param);
            }
        }
        return list;
    }

    public RewardMissionParam GetCurRandomMissionParam(RewardMissionParam rewardMissionParam)
    {
        int unlockLeveID=PlayerData.Instance.GetMaxUnlockLevelID();
        List<RewardMissionParam> rewardMissionParams = GetLimitLevelParams(unlockLeveID);
        // An empty candidate list makes Range(0,0) return 0, and the index below then throws
        // ArgumentOutOfRangeException.
        int radom = UnityEngine.Random.Range(0,rewardMissionParams.Count);
        // The roll is accepted when there is no previous mission, the roll differs from it, or
        // only one candidate exists. For example, with candidates 3, 5 and 8 and previous mission
        // 5, rolling 5 triggers another try.
        if (rewardMissionParam == null || rewardMissionParam.missionID != rewardMissionParams[radom].missionID || rewardMissionParams.Count == 1)
        {
            return rewardMissionParams[radom];
        }
        else
        {
            // Each retry rebuilds the whole candidate list and rolls again, stopping once a
            // different mission is drawn.
            return GetCurRandomMissionParam(rewardMissionParam);
        }
    }
}

public class RewardMissionParam
{
    public int missionID;
    public string missionName;
    public int targetDinosaurID;
    public int targetDinosaurCount;
    public RewardPropParam[] rewardPropParams;
    public string desc;
    public int limitLevel;
    public Sprite dinosaurIcon;
}

public class RewardPropParam
{
    /// <summary>
    /// Starts at -1 rather than 0 when not assigned.
    /// </summary>
    public int propID=-1;
    public int propCount;
}
