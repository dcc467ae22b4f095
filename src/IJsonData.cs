/*
 * Loads JSON text for a singleton data class and writes its save file. A save file under
 * persistentDataPath is used when it exists, and otherwise the built-in Resources text is used.
 * InitData must run first, because it sets the name SaveData writes under.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// JSON数据基类：读取 Resources/Data/JSON/名字，或玩家存档 persistentDataPath/名字.json
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private string dataName;

    /// <summary>
    /// 返回JSON文本。isSaveData：玩家存档，先读已保存的文件，没有则读游戏自带的默认数据；isEncrypt：调用方都传false，存档为明文
    /// </summary>
    protected string InitData(string name, bool isSaveData, bool isEncrypt)
    {
        dataName = name;
        if (isSaveData && File.Exists(GetSavePath()))
        {
            return File.ReadAllText(GetSavePath());
        }
        return Resources.Load<TextAsset>("Data/JSON/" + name).text;
    }

    /// <summary>
    /// 写入玩家存档，下次InitData(名字, true, ...)读取
    /// </summary>
    protected void SaveData(string json)
    {
        File.WriteAllText(GetSavePath(), json);
    }

    private string GetSavePath()
    {
        return Path.Combine(Application.persistentDataPath, dataName + ".json");
    }
}
