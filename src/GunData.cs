/*
 * Reads per-gun rows from the GunData table and packages them for gameplay and UI. GetGunDataParam
 * gathers the combat stats of one row into a single GunDataParam, partly through the single-stat
 * getters and partly by reading columns directly. GetGunIDList groups rows by the leading digits
 * of their ID, compared against the numeric value of a GunType. RefreshData reruns the same load
 * as the constructor.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class GunData : ICSVData<GunData>
{

    public GunData()
    {
        InitData("GunData");
    }

    public void RefreshData()
    {
        InitData("GunData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }


    public string GetPrefabName(int Id)
    {
        return GetProperty("PrefabName", Id);
    }

    public GunType GetGunType(int id)
    {
        string gunType = GetProperty("GunType", id);
        // The cell text must name a GunType member exactly; Enum.Parse throws on empty or unknown
        // text.
        GunType type = (GunType)Enum.Parse(typeof(GunType), gunType);
        return type;
    }

    public Sprite GetSprite(int ID)
    {
        // ID 0 short-circuits to a fixed UIAtlas sprite, so no row for 0 is read.
        if (ID == 0)
        {
            return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, "bg-tihuandi-3");
        }
        string iconName = GetProperty("IconName", ID);
        return AtlasManager.Instance.GetSprite(AtlasType.UIAtlas, iconName);
    }

    public string GetDesc(int id)
    {
        return GetProperty("Desc", id);
    }

    public GunDataParam GetGunDataParam(int id)
    {
        // Column names differ from field names in places: shotCoolTime comes from ShotCoolTime via
        // GetCoolTime, bulletNum from BulletNumber via GetBulletNum, and bulletPenetrate from
        // Penetrate.
        GunDataParam gunDataParam = new GunDataParam();
        gunDataParam.gunType = GetGunType(id);
        gunDataParam.damage = GetDamage(id);
        gunDataParam.recoil = GetRecoil(id);
        gunDataParam.shotCoolTime = GetCoolTime(id);
        gunDataParam.cartridgeClipCapacity = GetClipCapacity(id);
        gunDataParam.raiseGunTime = GetRaiseGunTime(id);
        gunDataParam.bulletNum = GetBulletNum(id);
        gunDataParam.bulletTime = GetPropertyToFloat("BulletTime", id);
        gunDataParam.bulletPenetrate = GetPropertyToFloat("Penetrate", id);
        gunDataParam.reloadBulletSpeed= GetPropertyToFloat("ReloadBulletSpeed", id);
        gunDataParam.waistShotPrecision = GetPropertyToFloat("WaistShotPrecision", id);
        gunDataParam.changeGunTime = GetPropertyToFloat("ChangeGunTime", id);
        gunDataParam.amountOfBleed = GetPropertyToFloat("AmountOfBleed", id);
        gunDataParam.maxDamage = GetPropertyToFloat("MaxDamage", id);
        gunDataParam.maxRecoil = GetPropertyToFloat("MaxRecoil", id);
        gunDataParam.maxReloadBulletSpeed = GetPropertyToFloat("MaxReloadBulletSpeed", id);
        gunDataParam.maxCartridgeClipCapacity = GetPropertyToFloat("MaxCartridgeClipCapacity", id);
        gunDataParam.maxWaistShotPrecision = GetPropertyToFloat("MaxWaistShotPrecision", id);
        gunDataParam.integrityReduce = GetPropertyToFloat("IntegrityReduce", id);
        gunDataParam.bleedTime = GetPropertyToFloat("BleedTime", id);
        gunDataParam.bleedDamage = GetPropertyToFloat("BleedDamage", id);
        gunDataParam.allClipNum = GetPropertyToInt("AllClipNum", id);
        return gunDataParam;
    }


    public List<int> GetGunIDList(GunType gunType)
    {
        List<string> list = GetIDList();
        List<int> gunIDList = new List<int>();
        // The enum's integer value becomes a text prefix. If the type is 2, IDs such as "201",
        // "2005" and "21" all match, because the test is on the start of the string, not on a
        // fixed digit count.
        string typePrefix = ((int)gunType).ToString();
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].StartsWith(typePrefix))
            {
                // Matched IDs are parsed back to int, so an ID that isn't a plain integer throws
                // FormatException.
                gunIDList.Add(int.Parse(list[i]));
            }
        }
        return gunIDList;
    }

    public int GetGunTypeCount()
    {
        // Counts every name declared in GunType, whether or not that type has rows in the table.
        string[] names = Enum.GetNames(typeof(GunType));
        return names.Length;
    }

    public int GetGunPrice(int id)
    {
        return GetPropertyToInt("Price", id);
    }

    public GamePayType GetPayType(int id)
    {
        string _PayType = GetProperty("PayType", id);
        // The PayType text must match a GamePayType name; Enum.Parse throws otherwise.
        GamePayType gunPayType = (GamePayType)Enum.Parse(typeof(GamePayType), _PayType);
        return gunPayType;
    }

    public float GetRecoil(int id)
    {
        return GetPropertyToFloat("Recoil", id);
    }

    public float GetDamage(int id)
    {
        return GetPropertyToFloat("Damage", id);
    }

    public float GetCoolTime(int id)
    {
        return GetPropertyToFloat("ShotCoolTime", id);
    }

    public int GetBulletNum(int id)
    {
        return GetPropertyToInt("BulletNumber", id);
    }

    public int GetClipCapacity(int id)
    {
        return GetPropertyToInt("CartridgeClipCapacity", id);
    }

    public float GetRaiseGunTime(int id)
    {
        return GetPropertyToFloat("RaiseGunTime", id);
    }

    public bool GetIsPullPlug(int id)
    {
        // Reads the IsPullPlug column through the inherited boolean reader instead of comparing an
        // int, as GetIsShowBG-style getters do.
        return GetPropertyToBool("IsPullPlug",id);
    }
}
