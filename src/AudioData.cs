/*
 * Reads audio entry columns from the AudioData table by int Id and returns raw cell strings,
 * except for the loop flag.
 */
using UnityEngine; 

public class AudioData : ICSVData<AudioData>
{
    public AudioData()
    {
        InitData("AudioData");
    }

    public void RefreshData()
    {
        InitData("AudioData");
    }

    public string GetName(int Id)
    {
        return GetProperty("Name", Id);
    }

    public string GetCategory(int Id)
    {
        return GetProperty("Category", Id);
    }

    public string GetItem(int Id)
    {
        return GetProperty("Item", Id);
    }

    public string GetSubItem(int Id)
    {
        return GetProperty("SubItem", Id);
    }

    public bool GetLoopMode(int Id)
    {
        Debug.Log(Id);
        // bool.Parse accepts only "True" or "False", ignoring case and surrounding spaces; any
        // other cell text throws a FormatException.
        return bool.Parse(GetProperty("LoopMode", Id));
    }
}
