/*
 * Holds the settings save as a deserialized SettingDataParam and writes it back as JSON. The
 * constructor loads the saved file or the built-in default. Setting the player quality level
 * notifies QualityOnChange and saves at once, while Sensitive changes only memory until SaveData
 * or ChangeScene runs.
 */
using System;
using Newtonsoft.Json;

/// <summary>
/// 设置存档（音量、画质、灵敏度），与PlayerData一样存成JSON。
/// </summary>
public class SettingData : IJsonData<SettingData>
{
    public SettingDataParam settingData;

    /// <summary>
    /// 画质改变回调
    /// </summary>
    public Action<DevicesQualityLevel> QualityOnChange;

    public SettingData()
    {
        var _dataStr = InitData("SettingData", true, false);
        settingData = JsonConvert.DeserializeObject<SettingDataParam>(_dataStr);
    }

    public void SaveData()
    {
        string _dataStr = JsonConvert.SerializeObject(settingData);
        SaveData(_dataStr);
    }

    /// <summary>
    /// 镜头灵敏度
    /// </summary>
    public float Sensitive
    {
        get { return settingData.sensitive; }
        set { settingData.sensitive = value; }
    }

    /// <summary>
    /// 玩家设置的画质，设置时通知并存档
    /// </summary>
    public DevicesQualityLevel PlayerSettingQualityLevel
    {
        get { return settingData.forceSetQualityLevel; }
        set
        {
            settingData.forceSetQualityLevel = value;
            if (QualityOnChange != null)
            {
                QualityOnChange(value);
            }
            SaveData();
        }
    }

    /// <summary>
    /// 当前使用的画质（detectQualityLevel已废弃，用玩家设置的）
    /// </summary>
    public DevicesQualityLevel QualityLevel
    {
        // This reads the same field as PlayerSettingQualityLevel, so the two always agree.
        get { return settingData.forceSetQualityLevel; }
    }

    /// <summary>
    /// 切场景前调用：存档，并清掉旧场景对象的画质回调
    /// </summary>
    public void ChangeScene()
    {
        // Subscribers are dropped before saving, so objects from the old scene get no more quality
        // callbacks.
        QualityOnChange = null;
        SaveData();
    }
}
