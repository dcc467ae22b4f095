/// <summary>
/// 动物表的公共列（名字、预制体、移动与攻击），ID为动物ID字符串
/// </summary>
public abstract class AnimalData<T> : ICSVData<T> where T : new()
{
    /// <summary>
    /// 名字（多语言key）
    /// </summary>
    public string GetName(string id)
    {
        // Each getter reads the column named by a string literal from the row keyed by id, so
        // renaming a table header needs the same change here.
        return GetProperty("Name", id);
    }

    public string GetPrefabName(string id)
    {
        return GetProperty("PrefabName", id);
    }

    public float GetWalkSpeed(string id)
    {
        // The speed, range, rate and angle getters all go through GetPropertyToFloat, which
        // decides what an empty or non-numeric cell becomes.
        return GetPropertyToFloat("WalkSpeed", id);
    }

    public float GetRunSpeed(string id)
    {
        return GetPropertyToFloat("RunSpeed", id);
    }

    public float GetAttackRange(string id)
    {
        return GetPropertyToFloat("AttackRange", id);
    }

    public float GetAttackSpeed(string id)
    {
        return GetPropertyToFloat("AttackSpeed", id);
    }

    public float GetAttackAngle(string id)
    {
        return GetPropertyToFloat("AttackAngle", id);
    }
}
