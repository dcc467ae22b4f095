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
        tip.text = SingletonMonoBehaviour<LocalizationManager>.Instance.GetText("StartGameTip");
    }

    public void StartGameBtnClick()
    {
        MonoSingletonBase<UIManager>.Instance.HidePanel();
        MonoSingletonBase<UIManager>.Instance.ShowPanel(PanelType.GameUIPanel);
    }
}
