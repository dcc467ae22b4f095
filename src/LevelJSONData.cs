/*
 * Loads and saves per-level map layouts as JSON through Newtonsoft. It reads a named file under
 * Level and writes edited data back as text under Assets/Resources/Data/JSON/Level.
 */
using Newtonsoft.Json;

public class LevelJsonData:IJsonData<LevelJsonData>
{

    public LevelJsonData()
    {

    }
    /// <summary>
    /// 获取关卡数据
    /// </summary>
    /// <param name="fileName">Level下的文件名</param>
    /// <returns></returns>
    public MapAnimalDataParam GetLevelData(string fileName)
    {
        string json = InitData("Level/"+fileName, false, false);
        MapAnimalDataParam param = JsonConvert.DeserializeObject<MapAnimalDataParam>(json);
        return param;
    }

    public void SaveEditorData(string fileName, MapAnimalDataParam data)
    {
        string json = JsonConvert.SerializeObject(data);
        // The .txt extension is appended here, so fileName is passed without one.
        FileTool.createORwriteFile("Assets/Resources/Data/JSON/Level/" + fileName + ".txt", json);
    }
}
