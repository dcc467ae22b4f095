/*
 * Shows one tutorial step at a time from a GuideTextData row: dialog text and side, an optional
 * role image, a hole over the step's target, a finger pointer and an optional dark background.
 * ShowGuideById records the step, lays out the UI and then runs the row's Event method. A click on
 * the background or the hole goes through GuideClick, which grants the reward, runs ClickAction,
 * saves, and then shows NextID or hides the panel. The current id, click type and target stay in
 * fields from showing until the click.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 新手引导界面。按GuideTextData的一行显示一步引导：对话、遮罩、手指和引导目标。
/// 表中Event列是显示该步时调用的GuideEvent方法名，ClickAction列是点击该步时调用的GuideEvent方法名，
/// NextID为下一步（0为引导结束）。
/// 它是覆盖在其他界面之上的引导层，自己显示/隐藏，不进入UIManager的界面栈。
/// </summary>
public class GuidePanel : BasePanel
{
    public static GuidePanel Instance = null;

    /// <summary>
    /// 全屏的黑色背景，挂全屏按钮（BgBtnClick）和GuidanceEventPenetrate
    /// </summary>
    public Image bgImage;
    /// <summary>
    /// 背景上的穿透组件：镂空区域内的点击穿透到下面的目标按钮
    /// </summary>
    public GuidanceEventPenetrate penetrate;
    /// <summary>
    /// 镂空（高亮）区域，覆盖在引导目标上，挂目标按钮（TargetBtnClick）
    /// </summary>
    public Image holeImage;
    public GameObject circleMask;
    public GameObject rectMask;
    /// <summary>
    /// 指引手指
    /// </summary>
    public Transform finger;
    /// <summary>
    /// 对话框
    /// </summary>
    public Transform dialog;
    public GuideDialogTextShow dialogText;
    /// <summary>
    /// 对话的角色
    /// </summary>
    public Image roleImage;

    /// <summary>
    /// 当前引导ID
    /// </summary>
    public int curGuideId;
    private ClickType curClickType;
    private GuideInfo curGuideInfo;

    /// <summary>
    /// The penetrate component is given holeImage as the region where clicks pass through to the UI
    /// below.
    /// </summary>
    public override void Init()
    {
        Instance = this;
        base.Init();
        penetrate.SetTargetImage(holeImage);
    }

    /// <summary>
    /// 显示某一步引导
    /// </summary>
    /// <param name="guideId">GuideTextData的ID</param>
    public void ShowGuideById(int guideId)
    {
        curGuideId = guideId;
        // The step id goes into player data as soon as the step starts, before its layout and
        // Event run.
        PlayerData.Instance.playerData.guideInfo.guideId = guideId;
        Show();
        GuideTextData data = GuideTextData.Instance;
        curClickType = data.GetClickType(guideId);
        // The target comes from GuideEvent's registry. A null target means no hole and no finger,
        // and background clicks are always accepted.
        curGuideInfo = GuideEvent.Instance.GetGuideInfo(guideId);
        RectTransform target = curGuideInfo.target;

        bgImage.gameObject.SetActive(data.GetIsShowBG(guideId));
        SetDialog(data, guideId);
        SetMask(data.GetShowType(guideId), data.GetMaskType(guideId), target);
        // The finger shows only for the Normal finger type when there is a target, and it sits on
        // the target's world position.
        finger.gameObject.SetActive(data.GetFingerType(guideId) == FingerType.Normal && target != null);
        if (target != null)
        {
            finger.position = target.position;
        }

        // The Event method runs last, after the panel layout is set.
        InvokeGuideEvent(data.GetEvent(guideId));
    }

    /// <summary>
    /// 全屏点击：ClickType为FullScreen的步骤（或没有目标的步骤）由此完成
    /// </summary>
    public void BgBtnClick()
    {
        // With a target and a non-FullScreen click type, background clicks are ignored, so the
        // step can only be finished through the hole.
        if (curClickType == ClickType.FullScreen || curGuideInfo.target == null)
        {
            GuideClick();
        }
    }

    /// <summary>
    /// 点击镂空区域里的引导目标
    /// </summary>
    public void TargetBtnClick()
    {
        GuideClick();
    }

    /// <summary>
    /// 完成当前步骤：发奖励，执行ClickAction，保存，然后进入下一步或关闭引导
    /// </summary>
    private void GuideClick()
    {
        int guideId = curGuideId;
        GuideTextData data = GuideTextData.Instance;
        int awardPropID = data.GetAwardPropID(guideId);
        // An award prop id of 0 means the step gives no reward.
        if (awardPropID != 0)
        {
            PlayerData.Instance.AddPropCount(awardPropID, data.GetAwardPropCount(guideId));
        }

        InvokeGuideEvent(data.GetClickAction(guideId));
        // Saving runs after the reward and ClickAction, and before ShowGuideById writes the next
        // step's id.
        PlayerData.Instance.SaveData();

        int nextID = data.GetNextID(guideId);
        // A NextID of 0 ends the tutorial and hides the panel.
        if (nextID != 0)
        {
            ShowGuideById(nextID);
        }
        else
        {
            Hide();
        }
    }

    /// <summary>
    /// 设置对话框和角色
    /// </summary>
    private void SetDialog(GuideTextData data, int guideId)
    {
        dialogText.SetText(LocalizationManager.Instance.GetText(data.GetGuideText(guideId)));
        // Left and Right move the dialog 300 units sideways, and Top and Bottom move it 350 units
        // up or down. Any other value centers it.
        switch (data.GetDialogDir(guideId))
        {
            case DialogDir.Left:
                dialog.rectTransform().anchoredPosition = new Vector2(-300, 0);
                break;
            case DialogDir.Right:
                dialog.rectTransform().anchoredPosition = new Vector2(300, 0);
                break;
            case DialogDir.Top:
                dialog.rectTransform().anchoredPosition = new Vector2(0, 350);
                break;
            case DialogDir.Bottom:
                dialog.rectTransform().anchoredPosition = new Vector2(0, -350);
                break;
            default:
                dialog.rectTransform().anchoredPosition = Vector2.zero;
                break;
        }

        RoleDir roleDir = data.GetRoleDir(guideId);
        roleImage.gameObject.SetActive(roleDir != RoleDir.None);
        if (roleDir != RoleDir.None)
        {
            roleImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, data.GetRoleSprite(guideId));
            // 角色在左边时朝右，在右边时镜像朝左
            roleImage.rectTransform().anchoredPosition = new Vector2(roleDir == RoleDir.Left ? -600 : 600, -200);
            roleImage.transform.localScale = new Vector3(roleDir == RoleDir.Left ? 1 : -1, 1, 1);
        }
    }

    /// <summary>
    /// 设置镂空区域：覆盖在目标上
    /// </summary>
    private void SetMask(ShowType showType, MaskType maskType, RectTransform target)
    {
        bool showHole = target != null;
        holeImage.gameObject.SetActive(showHole);
        if (!showHole)
        {
            return;
        }
        RectTransform hole = holeImage.rectTransform;
        // The hole copies the target's world position and sizeDelta so that it sits over the
        // target.
        hole.position = target.position;
        hole.sizeDelta = target.sizeDelta;
        // Both mask shapes stay off unless the show type is Mask. The hole itself stays active so
        // it can take clicks.
        circleMask.SetActive(showType == ShowType.Mask && maskType == MaskType.Circle);
        rectMask.SetActive(showType == ShowType.Mask && maskType == MaskType.Rect);
    }

    /// <summary>
    /// 按方法名调用GuideEvent上的引导事件，空字符串不调用
    /// </summary>
    private void InvokeGuideEvent(string eventName)
    {
        if (!string.IsNullOrEmpty(eventName))
        {
            // GetMethod with only a name finds public methods only, and Invoke with null arguments
            // needs a method with no parameters. The method is called on GuideEvent.Instance.
            typeof(GuideEvent).GetMethod(eventName).Invoke(GuideEvent.Instance, null);
        }
    }
}
