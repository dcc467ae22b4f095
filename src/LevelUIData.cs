/*
 * Reads level-select rows: notes, sprites, target animals, follow-up levels, and first-clear and
 * replay rewards. Multi-value cells are pipe-separated lists parsed to int, and paired lists are
 * matched by index. Chapter membership is derived from ID prefixes and memoised in
 * chapteridListDict. LevelRewardParam carries the coin and experience pair for either reward kind.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class LevelUIData : ICSVData<LevelUIData> {

    /// <summary>
    /// Cache for GetChapterIDList, keyed by chapter ID. RefreshData doesn't clear it, and callers
    /// receive the cached list instance itself.
    /// </summary>
    public Dictionary<int, List<int>> chapteridListDict = new Dictionary<int, List<int>>();

    public LevelUIData()
    {
        InitData("LevelUIData");
    }

    public void RefreshData()
    {
        InitData("LevelUIData");
    }

    public string GetLevelNote(int Id)
    {
        return GetProperty("LevelNote", Id);
    }

    public Sprite GetLevelSprite(int id)
    {
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, GetProperty("LevelSprite",id));
    }

    public List<LevelMissionTargetAnimalParam> GetTargetAnimalParam(int Id)
    {
        List<LevelMissionTargetAnimalParam> paramList = new List<LevelMissionTargetAnimalParam>();
        string _ids = GetProperty("LevelTargetAnimalID", Id);
        string _counts = GetProperty("LevelTargetAnimalCount", Id);
        string[] ids = _ids.Split('|');
        // Counts pair with IDs by index; a shorter count list throws IndexOutOfRangeException.
        string[] counts = _counts.Split('|');
        for (int i = 0; i < ids.Length; i++)
        {
            paramList.Add(new LevelMissionTargetAnimalParam(int.Parse(ids[i]),int.Parse(counts[i])));
        }
        return paramList;
    }

    public List<int> GetChapterIDList(int chapterID)
    {
        if (chapteridListDict.ContainsKey(chapterID))
        {
            return chapteridListDict[chapterID];
        }
        List<string> list = GetIDList();
        List<int> chapterIDList = new List<int>();
        for (int i = 0; i < list.Count; i++)
        {
            // This is a prefix test on text. Chapter 1 matches "101" and "1203" alike, and also
            // any other ID beginning with 1, such as one starting with 10 or 12.
            if (list[i].StartsWith(chapterID.ToString()))
            {
                int id = int.Parse(list[i]);
                chapterIDList.Add(id);
            }
        }
        chapteridListDict.Add(chapterID,chapterIDList);
        return chapterIDList;
    }

    public List<int> GetLevelNextID(int id)
    {
        string nextIDStr = GetProperty("NextLevelID", id);
        // A single value with no pipe yields a one-element list; every part must parse as int.
        string[] nextIDs = nextIDStr.Split('|');
        List<int> nextIDList = new List<int>();
        for (int i = 0; i < nextIDs.Length; i++)
        {
            nextIDList.Add(int.Parse(nextIDs[i]));
        }
        return nextIDList;
    }

    public LevelRewardParam GetFirstRewardParam(int levelID)
    {
        // The levelID here is used directly as the row ID.
        int firstCoin=GetPropertyToInt("FirstAccomplishLevelCoinReward",levelID);
        int firstExp = GetPropertyToInt("FirstAccomplishLevelExpReward", levelID);
        LevelRewardParam param = new LevelRewardParam(firstCoin,firstExp);
        return param;
    }


    public LevelRewardParam GetReplayRewardParam(int levelID)
    {
        int replayCoin = GetPropertyToInt("ReplayAccomplishLevelCoinReward", levelID);
        int replayExp = GetPropertyToInt("ReplayAccomplishLevelExpReward", levelID);
        LevelRewardParam param = new LevelRewardParam(replayCoin, replayExp);
        return param;
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc",id);
    }
}

public class LevelRewardParam
{
    public int coinReward;
    public int expReward;

    public LevelRewardParam(int coinReward, int expReward)
    {
        this.coinReward = coinReward;
        this.expReward = expReward;
    }
}
