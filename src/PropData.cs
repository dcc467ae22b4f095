/*
 * Reads prop rows for name, atlas icon and description. The description comes from the PropDesc
 * column, and RefreshData repeats the constructor's load.
 */
using UnityEngine;

public class PropData : ICSVData<PropData>
{

    public PropData()
    {
        InitData("PropData");
    }

    public void RefreshData()
    {
        InitData("PropData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public Sprite GetSprite(int ID)
    {
        string iconName = GetProperty("IconName", ID);
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
    }

    public string GetDesc(int id)
    {
        return GetProperty("PropDesc", id);
    }
}
