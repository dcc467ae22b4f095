/*
 * Serves per-animal settings from the EnemyAnimalData table, where each getter names one column
 * and passes the row id to the inherited readers. The constructor and RefreshData both call
 * InitData with that table name. Numeric cells go through GetPropertyToFloat or GetPropertyToInt,
 * and type columns are parsed by member name into enums. GetEnemyAnimalId goes the other way and
 * maps a prefab name back to a row id.
 */
using UnityEngine;

public class EnemyAnimalData : AnimalData<EnemyAnimalData>
{
    public EnemyAnimalData()
    {
        InitData("EnemyAnimalData");
    }

    public void RefreshData()
    {
        InitData("EnemyAnimalData");
    }

    /// <summary>
    /// 用动物prefab名字获取id
    /// </summary>
    public string GetEnemyAnimalId(string prefabName)
    {
        // Scans idList in order and returns the first id whose prefab name equals prefabName
        // exactly (ordinal, case-sensitive), so if two rows share a prefab the earlier one wins;
        // each call does one GetPrefabName lookup per row until it finds a match.
        for (var i = 0; i < idList.Count; i++)
        {
            if (prefabName == GetPrefabName(idList[i]))
            {
                return idList[i];
            }
        }
        // With no match the id "1" is returned instead of null, so callers always get a row id
        // back.
        return "1";
    }

    /// <summary>
    /// 获得动物类型
    /// </summary>
    public EnemyAnimalType GetEnemyAnimalType(string id)
    {
        // Enum.Parse matches the cell text case-sensitively against member names and throws
        // ArgumentException if none fits; a numeric string is also accepted and cast directly,
        // e.g. "2" gives (EnemyAnimalType)2.
        var enemyAnimalTypeStr = GetProperty("EnemyAnimalType", id).ToString();
        return (EnemyAnimalType)System.Enum.Parse(typeof(EnemyAnimalType), enemyAnimalTypeStr);
    }

    /// <summary>
    /// 获得留下痕迹的类型
    /// </summary>
    /// <returns>The footprint type.</returns>
    /// <param name="id">Identifier.</param>
    public FootprintType GetFootprintType(string id)
    {
        var footprintTypeStr = GetProperty("FootprintType", id).ToString();

        // Parses by name in the same way as GetEnemyAnimalType, so the cell must hold a
        // FootprintType member name or a number.
        return (FootprintType)System.Enum.Parse(typeof(FootprintType), footprintTypeStr);
    }

    /// <summary>
    /// 获取动物类型
    /// </summary>
    /// <returns>The animal type.</returns>
    /// <param name="id">Identifier.</param>
    public AnimalType GetAnimalType(string id)
    {
        var animalTypeStr = GetProperty("AnimalType", id).ToString();

        return (AnimalType)System.Enum.Parse(typeof(AnimalType), animalTypeStr);
    }

    /// <summary>
    /// 巡逻距离
    /// </summary>
    public float GetPatrolRange(string id)
    {
        return GetPropertyToFloat("PatrolRange", id);
    }

    /// <summary>
    /// 追逐距离
    /// </summary>
    public float GetChaseRange(string id)
    {
        return GetPropertyToFloat("ChaseRange", id);
    }

    /// <summary>
    /// 受击后从惊现状态改为逃跑状态的时间
    /// </summary>
    public float GetEscapeTime(string id)
    {
        return GetPropertyToFloat("EscapeTime", id);
    }

    /// <summary>
    /// 获取UI图标名称
    /// </summary>
    public string GetIconName(string id)
    {
        return GetProperty("IconName", id);
    }

    // 模型缩放比例
    public float GetModelScale(string id)
    {
        return GetPropertyToFloat("ModelScale", id);
    }
    //补充饥饿比例
    public float GetRecoverHunger(string id)
    {
        return GetPropertyToFloat("RecoverHunger", id);
    }
    //补充HP比例
    public float GetRecoverHp(string id)
    {
        return GetPropertyToFloat("RecoverHp", id);
    }

    public float GetHp(string id)
    {
        return GetPropertyToFloat("Hp", id);
    }

    public float GetRotateSpeed(string id)
    {
        return GetPropertyToFloat("RotateSpeed", id);
    }

    // 挑战指数
    public int GetHuntDifficulty(string id)
    {
        return GetPropertyToInt("HuntDifficulty", id);
    }

    /// <summary>
    /// 击杀奖励经验
    /// </summary>
    public int GetExpReward(int id)
    {
        // Unlike the getters above, this and GetCoinReward take an int id, so a caller holding the
        // string id from GetEnemyAnimalId must convert it first.
        return GetPropertyToInt("ExpReward", id);
    }

    /// <summary>
    /// 击杀奖励金币
    /// </summary>
    public int GetCoinReward(int id)
    {
        return GetPropertyToInt("CoinReward", id);
    }

    /// <summary>
    /// 巡逻时间
    /// </summary>
    public float GetPatrolTime(string id)
    {
        return GetPropertyToFloat("PatrolTime", id);
    }

    // 发呆时间
    public float GetIdleTime(string id)
    {
        return GetPropertyToFloat("IdleTime", id);
    }

    /// <summary>
    /// 跛脚时移动速度
    /// </summary>
    public float GetCrippleSpeed(string id)
    {
        return GetPropertyToFloat("CrippleSpeed", id);
    }

    /// <summary>
    /// 听力范围
    /// </summary>
    public float GetHearingRange(string id)
    {
        return GetPropertyToFloat("HearingRange", id);
    }

    /// <summary>
    /// 视力范围
    /// </summary>
    public float GetVisionRange(string id)
    {
        return GetPropertyToFloat("VisionRange", id);
    }

    //嗅觉范围
    public float GetSmellRange(string id)
    {
        return GetPropertyToFloat("SmellRange", id);
    }

    /// <summary>
    ///  认识玩家距离
    /// </summary>
    public float GetKnowPlayerRange(string id)
    {
        return GetPropertyToFloat("KnowPlayerRange", id);
    }

    /// <summary>
    /// 肢体完整度
    /// </summary>
    public float GetIntergrity(string id)
    {
        return GetPropertyToFloat("Intergrity", id);
    }

    /// <summary>
    /// 获得动物最大等级
    /// </summary>
    public int GetMaxLevel(string id)
    {
        // Read as an integer through GetPropertyToInt, unlike the float-valued range and time
        // columns.
        return GetPropertyToInt("MaxLevel", id);
    }

}
