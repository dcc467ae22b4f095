/*
 * Loads the MapAnimalData JSON into data at construction; SaveEditorData serializes that object
 * back to a fixed asset text file.
 */
using Newtonsoft.Json;
public class MapAnimalData : IJsonData<MapAnimalData>
{
    public MapAnimalDataParam data;
    public MapAnimalData()
    {
        string json = InitData("MapAnimalData" , false , false);
        data = JsonConvert.DeserializeObject<MapAnimalDataParam>(json);
    }

    public void SaveEditorData()
    {
        string json = JsonConvert.SerializeObject(data);
        FileTool.createORwriteFile("Assets/Resources/Data/JSON/MapAnimalData.txt" , json);
    }
}
