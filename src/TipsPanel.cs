/*
 * Runs a modal dialog with a title, an optional message, optional coin and exp rewards, and
 * confirm and cancel actions. SetData sets it up as a plain confirm dialog and SetAdsData as a
 * single ad-confirm button, and each resets which buttons show. Show pauses the game and Hide
 * resumes it, unless the active scene is "UIScene". The click handlers hide the panel through
 * UIManager, then run the stored action once and clear it.
 */
using System;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TipsPanel : BasePanel
{
    /// <summary>
    /// Set only in Init, so it stays null until a panel has been initialised and then points to the
    /// last one.
    /// </summary>
    public static TipsPanel Instance = null;
    public TextMeshProUGUI titleText;
    public TextMeshProUGUI tipsText;
    public TextMeshProUGUI closeText;
    public TextMeshProUGUI confirmText;
    public GameObject coinObj;
    public GameObject expObj;
    public Button confirmBtn;
    public Button cancleBtn;
    public Button adConfirmBtn;
    public Action sureCallback;
    public Action cancleCallback;

    public override void Init()
    {
        Instance = this;
        base.Init();
    }

    public override void Show()
    {
        base.Show();
        // Hide uses the same scene check, so a pause here is always matched by a resume.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "UIScene")
        {
            GameMgr.Instance.GamePause();
        }
        // With the ads icon shown, the label moves 32.4 to the right to make room for it; without
        // the icon it sits at zero.
        adConfirmBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        adConfirmBtn.transform.Find("text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(32.4f,0):Vector2.zero;
    }

    public override void Hide()
    {
        base.Hide();
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "UIScene")
        {
            GameMgr.Instance.GameResume();
        }
    }

    public void SetData(string title, string tips, Action sureCallback = null, Action cancleCb = null, int coin = 0, int exp = 0)
    {
        // The title is unescaped before the localisation lookup, so an escape written as text,
        // such as a backslash and n, becomes a real newline in the key. A null title makes
        // Regex.Unescape throw.
        titleText.text = LocalizationManager.Instance.GetText(Regex.Unescape(title));
        // Null or empty tips hide the message line instead of leaving a blank one.
        if (string.IsNullOrEmpty(tips))
        {
            tipsText.gameObject.SetActive(false);
        }
        else
        {
            tipsText.gameObject.SetActive(true);
            tipsText.text = LocalizationManager.Instance.GetText(Regex.Unescape(tips));
        }
        closeText.text = LocalizationManager.Instance.GetText("取消");
        confirmText.text = LocalizationManager.Instance.GetText("确定");
        this.sureCallback = sureCallback;
        this.cancleCallback = cancleCb;
        // A value of zero or less hides its badge. For example, coin 50 with exp 0 shows only the
        // coin badge, reading "50".
        if (coin > 0)
        {
            coinObj.SetActive(true);
            coinObj.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = coin.ToString();
        }
        else
        {
            coinObj.SetActive(false);
        }
        if (exp > 0)
        {
            expObj.SetActive(true);
            expObj.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = exp.ToString();
        }
        else
        {
            expObj.SetActive(false);
        }
        // Cancel is offered only when a cancel callback is given. The ad button is hidden and the
        // confirm button shown so a prior ads setup does not carry over.
        cancleBtn.gameObject.SetActive(cancleCb != null);
        adConfirmBtn.gameObject.SetActive(false);
        confirmBtn.gameObject.SetActive(true);
    }

    public void SetAdsData(string title, string tips, Action sureCallback = null, Action cancleCb = null)
    {
        titleText.text = LocalizationManager.Instance.GetText(Regex.Unescape(title));
        if (string.IsNullOrEmpty(tips))
        {
            tipsText.gameObject.SetActive(false);
        }
        else
        {
            tipsText.gameObject.SetActive(true);
            tipsText.text = LocalizationManager.Instance.GetText(Regex.Unescape(tips));
        }
        // Both actions are replaced even when null, so no action from an earlier setup is left
        // behind.
        this.sureCallback = sureCallback;
        this.cancleCallback = cancleCb;
        coinObj.gameObject.SetActive(false);
        expObj.gameObject.SetActive(false);
        // Hides the normal confirm button; SetData shows it again.
        confirmBtn.gameObject.SetActive(false);
        cancleBtn.gameObject.SetActive(false);
        adConfirmBtn.gameObject.SetActive(true);
        adConfirmBtn.transform.Find("Image").gameObject.SetActive(BuildSetting.Instance.IsShowAdsIcon);
        // This offset is 32.0, while Show applies 32.4, so the label ends up wherever Show put it
        // last.
        adConfirmBtn.transform.Find("text").rectTransform().anchoredPosition = BuildSetting.Instance.IsShowAdsIcon ? new Vector2(32.0f, 0) : Vector2.zero;
    }


    public void SureClick()
    {
        // The panel is hidden before the action runs, so the action sees it already closed.
        UIManager.Instance.HidePanel();
        if (sureCallback != null)
        {
            Action callback = sureCallback;
            // Cleared before the call so a repeated click cannot run the same action twice, and a
            // callback that opens the dialog again keeps its new action.
            sureCallback = null;
            callback();
        }
    }

    public void CancleClick()
    {
        UIManager.Instance.HidePanel();
        if (cancleCallback != null)
        {
            Action callback = cancleCallback;
            // Cleared before the call for the same reason as in SureClick, so the cancel action
            // runs once per setup.
            cancleCallback = null;
            callback();
        }
    }
}
