using Library;

/// <summary>
/// UI面板基类：BasePage（Init/Show/Hide/PageUpdate）加上UIManager用到的OnResume/PanelUpdate/ChangeTab。
/// </summary>
public class BasePanel : BasePage
{
    /// <summary>
    /// 上层面板关闭后重新成为栈顶时调用；被全屏面板盖住时已Hide，所以这里重新显示。
    /// </summary>
    public virtual void OnResume()
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// UIManager每帧调用（只对打开的面板）。
    /// </summary>
    public virtual void PanelUpdate(float dt)
    {
        PageUpdate(dt);
    }

    /// <summary>
    /// 切换页签
    /// </summary>
    public virtual void ChangeTab(int index)
    {

    }
}
