/*
 * Types a string into the attached TextMeshPro text two characters every 0.05 seconds. Calling
 * SetText again restarts the effect with the new string.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class GuideDialogTextShow : MonoBehaviour
{
    public TextMeshProUGUI text;
    public string origStr;
    public int index;
    public void SetText(string str)
    {
        text = GetComponent<TextMeshProUGUI>();
        if (IsInvoking("TextAnima"))
        {
            CancelInvoke("TextAnima");
        }

        origStr = str;
        // Starting at -1 makes the first tick show one character; a 4-character string then shows
        // 1, 3 and finally 4 characters.
        index = -1;
        InvokeRepeating("TextAnima", 0f, 0.05f);
    }
    void TextAnima()
    {
        index += 2;
        // Clamps the index so Substring never runs past the end; an empty string shows nothing and
        // stops on the first tick.
        if (index >= origStr.Length)
            index = origStr.Length;
        text.text = origStr.Substring(0, index);
        if (index >= origStr.Length)
        {
            CancelInvoke("TextAnima");
            return;
        }
    }
}
