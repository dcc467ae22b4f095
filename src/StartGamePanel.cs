/*
 * Intro panel that shows a localized start tip; its button hides the current panel and opens
 * GameUIPanel.
 */
using UnityEngine;
using TMPro;
public class StartGamePanel : BasePanel
{
    public TextMeshProUGUI tip;
    public override void Init()
    {
        base.Init();
    }
    public override void Show()
    {
        base.Show();
        tip.text = LocalizationManager.Instance.GetText("StartGameTip");
    }

    public void StartGameBtnClick()
    {
        UIManager.Instance.HidePanel();
        UIManager.Instance.ShowPanel(PanelType.GameUIPanel);
    }
}
