/*
 * Trophy guide panel. Show sets a localized title and description, pauses the game and logs an
 * open event tagged with the current guide ID. Hide resumes the game. The close button logs a
 * close event and then has the UI manager hide the panel.
 */
using System.Collections.Generic;
using TMPro;

public class DinosaurTrophyGuidePanel : BasePanel
{
    public TextMeshProUGUI title;

    public TextMeshProUGUI desc;

    public override void Show()
    {
        base.Show();
        title.text = LocalizationManager.Instance.GetText("如何获取战利品");
        desc.text = LocalizationManager.Instance.GetText("TrophyGuideDesc");
        GameMgr.Instance.GamePause();
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_UIPrey_Open", new Dictionary<string, string> { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
    }
    public override void Hide()
    {
        base.Hide();
        GameMgr.Instance.GameResume();
    }
    public void CloseBtnClick()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_UIPrey_Close", new Dictionary<string, string> { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        UIManager.Instance.HidePanel();
    }
}
