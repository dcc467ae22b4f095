/*
 * Loads the GunInfoData table and exposes each row's Name cell; RefreshData reloads it the same
 * way.
 */
using UnityEngine;

public class GunInfoData : ICSVData<GunInfoData>
{

    public GunInfoData()
    {
        InitData("GunInfoData");
    }

    public void RefreshData()
    {
        InitData("GunInfoData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

}
