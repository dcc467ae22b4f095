/*
 * Reads level rows and keeps a reverse index from each row's LevelId cell to its row number,
 * rebuilt after every load. Getters that take levelid translate through that index first, while
 * those that take Id read the row directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData : ICSVData<LevelData>
{
    private Dictionary<int, int> levelid_id_Dict = new Dictionary<int, int>();

    public LevelData()
    {
        InitData("LevelData");
        // Init must run after InitData, because it reads the freshly loaded rows.
        Init();
    }

    public void RefreshData()
    {
        InitData("LevelData");
        Init();
    }

    private void Init()
    {
        // Rows are assumed to be numbered 1 through GetDataRow(); a repeated LevelId makes
        // Dictionary.Add throw.
        levelid_id_Dict.Clear();
        int cout = GetDataRow();
        int levelID;
        for (int i = 1; i <= cout; i++)
        {
            levelID = GetLevelId(i);
            levelid_id_Dict.Add(levelID, i);
        }
    }

    public int GetId(int levelId)
    {
        // Throws KeyNotFoundException for a level ID that no row declares.
        return levelid_id_Dict[levelId];
    }

    public string GetLevelNote(int Id)
    {
        return GetProperty("LevelNote", Id);
    }

    public int GetLevelId(int Id)
    {
        return int.Parse(GetProperty("LevelId", Id));
    }

    public string GetDataFileName(int Id)
    {
        return GetProperty("DataFileName", Id);
    }

    public string GetSceneName(int levelid)
    {
        return GetProperty("SceneName",GetId(levelid));
    }

    public bool GetCanReborn(int levelid)
    {
        string canReborn = GetProperty("CanReborn", GetId(levelid));
        // bool.Parse accepts only "True" or "False", ignoring case; any other text throws.
        return bool.Parse(canReborn);
    }
}
