/*
 * Guide panel that fills its title and two guide sections with localized text when shown, pauses
 * the game, and logs an open analytics event tagged with the player's current guide ID. Hiding
 * resumes the game. The close button logs the matching close event and then asks the UI manager to
 * hide the panel.
 */
using TMPro;
using System.Collections.Generic;

public class DinosaurTraceGuidePanel : BasePanel
{
    public TextMeshProUGUI title;

    public TextMeshProUGUI soundTraceTitle;
    public TextMeshProUGUI footTraceTitle;

    public TextMeshProUGUI soundTraceDesc;
    public TextMeshProUGUI footTraceDesc;
    public override void Show()
    {
        base.Show();
        title.text = LocalizationManager.Instance.GetText("如何发现恐龙");
        soundTraceTitle.text = LocalizationManager.Instance.GetText("叫声引导");
        soundTraceDesc.text = LocalizationManager.Instance.GetText("SoundTraceGuideDesc");
        footTraceTitle.text = LocalizationManager.Instance.GetText("足迹引导");
        footTraceDesc.text = LocalizationManager.Instance.GetText("FootTraceGuideDesc");
        // This pause pairs with GameResume in Hide, so the game stays paused for as long as the
        // panel is open.
        GameMgr.Instance.GamePause();
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_FindDino_Open", new Dictionary<string, string> { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
    }
    public override void Hide()
    {
        base.Hide();
        GameMgr.Instance.GameResume();
    }
    public void CloseBtnClick()
    {
        LorbetraSdkUtil.GetInstance().LogEvent("Guide_FindDino_Close", new Dictionary<string, string> { { "guideID", PlayerData.Instance.playerData.guideInfo.guideId.ToString() } });
        UIManager.Instance.HidePanel();
    }
}
