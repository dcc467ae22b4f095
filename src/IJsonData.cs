using System.IO;
using UnityEngine;

/// <summary>
/// JSON数据基类：读取 Resources/Data/JSON/名字，或玩家存档 persistentDataPath/名字.json
/// </summary>
public abstract class IJsonData<T> : SingletonBase<T> where T : new()
{
    private string dataName;

    /// <summary>
    /// 返回JSON文本，都没有时返回null
    /// </summary>
    // isSaveData: 玩家存档，先读已保存的文件，没有则读游戏自带的默认数据；isEncrypt: 调用方都传false，存档为明文
    protected string InitData(string name, bool isSaveData, bool isEncrypt)
    {
        dataName = name;
        if (isSaveData)
        {
            string path = GetSavePath();
            if (File.Exists(path))
            {
                return File.ReadAllText(path);
            }
        }
        TextAsset textAsset = Resources.Load<TextAsset>("Data/JSON/" + name);
        return textAsset == null ? null : textAsset.text;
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
