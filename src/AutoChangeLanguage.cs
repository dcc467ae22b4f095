using TMPro;

public class AutoChangeLanguage : UnityEngine.MonoBehaviour
{
    public TextMeshProUGUI text;
    private string key;

    void OnEnable()
    {
        // The label's first text is the key; it is kept, so every enable translates it anew.
        if (key == null)
        {
            key = text.text;
        }
        text.text = LocalizationManager.Instance.GetText(key);
    }
}
