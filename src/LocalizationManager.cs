/// <summary>
/// 多语言：按BuildSetting的语言从LocalizationData取文本，没有的key原样返回。
/// </summary>
public class LocalizationManager : SingletonMonoBehaviour<LocalizationManager>
{
    public override void Init()
    {

    }

    public string GetText(string key)
    {
        string text = LocalizationData.Instance.GetText(key, BuildSetting.Instance.language);
        // A missing or empty translation falls back to the key itself, so an untranslated entry
        // shows its raw key.
        if (string.IsNullOrEmpty(text))
        {
            return key;
        }
        return text;
    }
}
