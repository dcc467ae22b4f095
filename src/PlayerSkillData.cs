/*
 * Reads skill rows: name, icon, level cap, effect type, linked skill ID, upgrade percent,
 * description and icon color. Icons are fetched from the UI atlas by the Sprite cell's name.
 */
using System;
using UnityEngine;

public class PlayerSkillData : ICSVData<PlayerSkillData>
{

    public PlayerSkillData()
    {
        InitData("PlayerSkillData");
    }

    public void RefreshData()
    {
        InitData("PlayerSkillData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public Sprite GetSprite(int ID)
    {
        string spriteName = GetProperty("Sprite", ID);
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, spriteName);
    }

    public int GetMaxLevel(int id)
    {
        return GetPropertyToInt("MaxLevel",id);
    }



    public SkillEffectType GetSkillEffectType(int id)
    {
        string effectTypeName = GetProperty("SkillEffectType", id);
        // The cell must name a SkillEffectType member; empty or unknown text makes Enum.Parse
        // throw.
        SkillEffectType effectType = (SkillEffectType)Enum.Parse(typeof(SkillEffectType), effectTypeName);
        return effectType;
    }


    public int GetLastSkillID(int id)
    {
        return GetPropertyToInt("LastSkillID",id);
    }

    public float GetEffectUpgradePrecent(int id)
    {
        return GetPropertyToFloat("EffectUpgradePrecent", id);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public string GetIconColor(int id)
    {
        // Returns the raw IconColor text; no colour parsing happens here.
        return GetProperty("IconColor", id);
    }
}
