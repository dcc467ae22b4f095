/*
 * Looks up text by string row key, using the language enum's name as the column.
 */
using UnityEngine;

public class LocalizationData : ICSVData<LocalizationData>
{
    public LocalizationData()
    { 
        InitData("LocalizationData");
    }

    public string GetText(string key,LanguageType language)
    {
        return GetProperty(language.ToString(), key);
    }
}
