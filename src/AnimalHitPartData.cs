/*
 * Looks up hit percentages in the AnimalHitPartData table, with a HitPartType member's name as the
 * column and Id as the row.
 */
using UnityEngine;

public class AnimalHitPartData : ICSVData<AnimalHitPartData>
{
    public AnimalHitPartData()
    {
        InitData("AnimalHitPartData");
    }

    public void RefreshData()
    {
        InitData("AnimalHitPartData");
    }

    public float GetHitPercent(string Id, HitPartType part)
    {
        return GetPropertyToFloat(part.ToString(), Id);
    }
}
