/*
 * Reads the experience each player level needs, using the level number as the row ID.
 */
using UnityEngine;

public class PlayerExpData : ICSVData<PlayerExpData>
{
    public PlayerExpData()
    {
        InitData("PlayerExpData");
    }

    public void RefreshData()
    {
        InitData("PlayerExpData");
    }

    /// <summary>
    /// 获取升到下一级需要的经验
    /// </summary>
    /// <param name="playerLevel">玩家等级</param>
    /// <returns>需要的经验</returns>
    public int GetLevelNeedExp(int playerLevel)
    {
        // Levels above 25 skip the table and return a fixed large value.
        if (playerLevel > 25)
        {
            return 99999999;
        }
        return GetPropertyToInt("NeedExp", playerLevel);
    }
}
