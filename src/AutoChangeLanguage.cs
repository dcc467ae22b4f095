using TMPro;

public class AutoChangeLanguage : UnityEngine.MonoBehaviour
{
    public TextMeshProUGUI text;

    void OnEnable()
    {
        var txt = LocalizationManager.Instance.GetText(text.text);
        // Overwrites the key, so a later enable looks up translated text.
        text.text = txt;
    }
}
