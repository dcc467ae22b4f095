/// <summary>
/// Holds tutorial progress; with no constructor, guideId starts at zero and every first-time guide
/// flag starts false.
/// </summary>
public class GuideDataParam
{
    /// <summary>
    /// 当前引导ID
    /// </summary>
    public int guideId;
    /// <summary>
    /// 是否是第一次进游戏,用以前端一开始游戏显示角色状态的引导
    /// </summary>
    public bool firstEnterGame;
    /// <summary>
    /// 装备界面引导
    /// </summary>
    public bool firstEnterWeaponPanel;
    /// <summary>
    /// 同胞救赎界面引导
    /// </summary>
    public bool firstEnterHunterPanel;
    /// <summary>
    /// 无尽试炼界面引导
    /// </summary>
    public bool firstEnterRewardMissionPanel;
    /// <summary>
    /// 跟踪任务引导
    /// </summary>
    public bool firstShowTraceGuide;
    /// <summary>
    /// 进入战奖引导
    /// </summary>
    public bool firstShowTrophyGuide;

}
