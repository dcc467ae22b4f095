/*
 * Init has to run first. It merges every scene's panel config into one lookup by type, finds one
 * canvas child per layer, prepares the UI model controller, then creates this scene's panels
 * hidden and opens the first one. ShowPanel and HidePanel keep panelStack in order and read each
 * panel's layer to decide what gets hidden, which model shows, and whether the background and info
 * bar change. Update ticks each stacked panel that is still active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 面板管理：按PanelType加载、显示、关闭面板，打开的面板是一个栈（curUIPanelType是栈顶）。
/// 全屏面板（层None）打开时Hide下面的面板；弹出层（Pop/Dialog/Guide）叠在上面，下面的保持显示。
/// 关闭栈顶后，新栈顶如果被全屏面板盖住过、或DataManager.IsPopUpResumePanel为真，就调用它的OnResume。
/// 面板的层和背景来自Resources/Config/UIPanelConfig（每个场景一张UIPanelStruct列表），
/// 面板挂在"UICanvas/层名"下，预制体从Resources/UI/Panel/面板名加载。
/// </summary>
public class UIManager : MonoSingletonBase<UIManager>
{
    /// <summary>
    /// 当前栈顶面板
    /// </summary>
    public PanelType curUIPanelType = PanelType.None;

    /// <summary>
    /// 已加载的面板
    /// </summary>
    public Dictionary<PanelType, BasePanel> panelDict = new Dictionary<PanelType, BasePanel>();

    /// <summary>
    /// 预加载进度（读条用）
    /// </summary>
    public int loadingPanelIndex;
    public int loadingPanelCount;

    /// <summary>
    /// The last element is the top panel. A type appears at most once, because ShowPanel removes an
    /// existing entry before pushing it again.
    /// </summary>
    private List<PanelType> panelStack = new List<PanelType>();
    /// <summary>
    /// Built from every scene's list, so a panel type listed in several scenes keeps the entry read
    /// last.
    /// </summary>
    private Dictionary<PanelType, UIPanelStruct> panelStructDict = new Dictionary<PanelType, UIPanelStruct>();
    private Dictionary<PanelLayerType, Transform> layerDict = new Dictionary<PanelLayerType, Transform>();
    private GameObject waitPanel;

    /// <summary>
    /// 读面板配置，初始化UI模型，预加载本场景的面板（UIScene每帧一个，之后打开首个面板；游戏场景一次加载完并打开StartGamePanel）
    /// </summary>
    public override void Init()
    {
        // The config's keys are scene names. "UIScene" and "GameScene" are the two looked up
        // below.
        string json = Resources.Load<TextAsset>("Config/UIPanelConfig").text;
        Dictionary<string, List<UIPanelStruct>> config = JsonConvert.DeserializeObject<Dictionary<string, List<UIPanelStruct>>>(json);
        panelStructDict.Clear();
        foreach (List<UIPanelStruct> list in config.Values)
        {
            for (int i = 0; i < list.Count; i++)
            {
                panelStructDict[list[i].panelType] = list[i];
            }
        }
        layerDict.Clear();
        foreach (PanelLayerType layerType in Enum.GetValues(typeof(PanelLayerType)))
        {
            // Each PanelLayerType value needs a child of that name under UICanvas. Otherwise Find
            // returns null and reading .transform throws.
            layerDict[layerType] = GameObject.Find("UICanvas/" + layerType.ToString()).transform;
        }

        // This must come before any ShowPanel, since ShowPanel and HidePanel call
        // UIModelController.Show.
        UIModelController.Instance.Init();

        bool isUIScene = SceneManager.GetActiveScene().name == "UIScene";
        // Every scene other than UIScene uses the GameScene list. A missing key throws.
        List<UIPanelStruct> loadList = config[isUIScene ? "UIScene" : "GameScene"];
        loadingPanelIndex = 0;
        loadingPanelCount = loadList.Count;
        if (isUIScene)
        {
            // Loads one panel per frame, so loadingPanelIndex can be read between frames while
            // loading runs.
            StartCoroutine(IELoadUIScenePanel(loadList));
        }
        else
        {
            for (int i = 0; i < loadList.Count; i++)
            {
                LoadPanel(loadList[i].panelType);
                loadingPanelIndex++;
            }
            // StartGamePanel must be in the GameScene list, or the panelDict lookup in ShowPanel
            // throws.
            ShowPanel(PanelType.StartGamePanel);
        }
    }

    private IEnumerator IELoadUIScenePanel(List<UIPanelStruct> loadList)
    {
        for (int i = 0; i < loadList.Count; i++)
        {
            LoadPanel(loadList[i].panelType);
            loadingPanelIndex++;
            yield return null;
        }
        // 首个面板，再打开关卡返回时要打开的面板（用过就清掉）
        PublicSceneObj publicSceneObj = PublicSceneObj.Instance;
        ShowPanel(publicSceneObj.FirstShowPanel);
        PanelType returnPanel = publicSceneObj.ReturnShowPanel;
        publicSceneObj.ReturnShowPanel = PanelType.None;
        // If the return panel equals the first panel, it is skipped, because showing the top panel
        // again would only refresh it.
        if (returnPanel != PanelType.None && returnPanel != publicSceneObj.FirstShowPanel)
        {
            ShowPanel(returnPanel);
        }
    }

    /// <summary>
    /// 加载面板，放到它的层下，Init一次后隐藏
    /// </summary>
    private void LoadPanel(PanelType panelType)
    {
        GameObject panelObj = ResourcesManager.Instance.LoadUIPanel(panelType.ToString());
        panelObj.name = panelType.ToString();
        panelObj.transform.SetParent(layerDict[GetLayerType(panelType)]);
        BasePanel panel = panelObj.GetComponent<BasePanel>();
        panelDict[panelType] = panel;
        panel.Init();
        // Init runs while the object is still active. Panels then stay inactive until ShowPanel.
        panelObj.SetActive(false);
    }

    private PanelLayerType GetLayerType(PanelType panelType)
    {
        return panelStructDict[panelType].layerType;
    }

    public void ShowPanel(PanelType panelType)
    {
        // Throws if the panel was not loaded for this scene.
        BasePanel panel = panelDict[panelType];
        int index = panelStack.IndexOf(panelType);
        if (index >= 0 && index == panelStack.Count - 1)
        {
            // 已经在栈顶：刷新
            panel.Show();
            return;
        }
        // Reopening a lower panel moves it to the top. For example, with stack [A, B, C],
        // ShowPanel(A) leaves [B, C] and then pushes, giving [B, C, A].
        if (index >= 0)
        {
            panelStack.RemoveAt(index);
        }
        PanelLayerType layerType = GetLayerType(panelType);
        if (layerType == PanelLayerType.None)
        {
            // Runs before the push, so the new panel is not hidden along with the ones it covers.
            HideCoveredPanels();
        }
        panelStack.Add(panelType);
        curUIPanelType = panelType;
        // 引导层只是盖在上面，不换模型；模型要在面板Show之前切，面板Show里会选模型
        if (layerType != PanelLayerType.Guide)
        {
            UIModelController.Instance.Show(panelType);
        }
        if (layerType == PanelLayerType.None)
        {
            SetBackGround(panelType);
        }
        // Draws it above the other panels in the same layer.
        panel.transform.SetAsLastSibling();
        panel.Show();
        if (layerType == PanelLayerType.None)
        {
            ShowInfoPanel();
        }
    }

    /// <summary>
    /// 全屏面板打开时，Hide下面还显示着的面板，直到（含）下面第一个全屏面板
    /// </summary>
    private void HideCoveredPanels()
    {
        // Walks down from the top. For example, opening a full-screen panel over [F1, P1, P2]
        // hides P2, P1, and F1, then stops at F1. Panels below F1 were already hidden when F1
        // opened.
        for (int i = panelStack.Count - 1; i >= 0; i--)
        {
            BasePanel panel = panelDict[panelStack[i]];
            if (panel.gameObject.activeSelf)
            {
                panel.Hide();
            }
            if (GetLayerType(panelStack[i]) == PanelLayerType.None)
            {
                break;
            }
        }
    }

    /// <summary>
    /// 关闭栈顶面板，下面的面板成为栈顶
    /// </summary>
    public void HidePanel()
    {
        // Closing with an empty stack does nothing.
        if (panelStack.Count == 0)
        {
            return;
        }
        PanelType topType = panelStack[panelStack.Count - 1];
        panelStack.RemoveAt(panelStack.Count - 1);
        // The closed panel's layer decides how the new top is restored.
        PanelLayerType topLayerType = GetLayerType(topType);
        panelDict[topType].Hide();
        if (panelStack.Count == 0)
        {
            curUIPanelType = PanelType.None;
            return;
        }
        curUIPanelType = panelStack[panelStack.Count - 1];
        BasePanel curPanel = panelDict[curUIPanelType];
        // Mirrors ShowPanel: closing a Guide-layer panel leaves the model as it was.
        if (topLayerType != PanelLayerType.Guide)
        {
            UIModelController.Instance.Show(curUIPanelType);
        }
        // Only the new top is resumed. Background and info bar come back only if the new top is
        // itself full-screen.
        if (topLayerType == PanelLayerType.None)
        {
            // 关掉的是全屏面板：下面的面板被Hide过，重新显示
            bool isFullPanel = GetLayerType(curUIPanelType) == PanelLayerType.None;
            if (isFullPanel)
            {
                SetBackGround(curUIPanelType);
            }
            curPanel.OnResume();
            if (isFullPanel)
            {
                ShowInfoPanel();
            }
        }
        else if (DataManager.Instance.IsPopUpResumePanel(curUIPanelType))
        {
            curPanel.OnResume();
        }
    }

    /// <summary>
    /// 全屏面板的背景：配置了背景名就显示，没有就关掉
    /// </summary>
    private void SetBackGround(PanelType panelType)
    {
        string backGroundName = panelStructDict[panelType].backGroundName;
        // A null or empty name hides the background instead of loading a sprite.
        if (string.IsNullOrEmpty(backGroundName))
        {
            UIBackGroundController.Instance.SetBgImageState(false);
        }
        else
        {
            UIBackGroundController.Instance.SetBackGround(backGroundName);
            UIBackGroundController.Instance.SetBgImageState(true);
        }
    }

    /// <summary>
    /// 顶部信息栏跟着全屏面板显示（只在加载了InfoPanel的场景）
    /// </summary>
    private void ShowInfoPanel()
    {
        BasePanel infoPanel;
        if (panelDict.TryGetValue(PanelType.InfoPanel, out infoPanel))
        {
            infoPanel.Show();
        }
    }

    /// <summary>
    /// 等待遮罩（支付中），放在最上层
    /// </summary>
    public void ShowWaitPanel()
    {
        // Created on first use on the Guide layer. It is not in panelStack, so stack changes never
        // touch it.
        if (waitPanel == null)
        {
            waitPanel = ResourcesManager.Instance.LoadUIPanel("WaitPanel");
            waitPanel.name = "WaitPanel";
            waitPanel.transform.SetParent(layerDict[PanelLayerType.Guide]);
        }
        // Moved to the end each time, so it stays above Guide panels opened after it was created.
        waitPanel.transform.SetAsLastSibling();
        waitPanel.SetActive(true);
    }

    public void HideWaitPanel()
    {
        if (waitPanel != null)
        {
            waitPanel.SetActive(false);
        }
    }

    private void Update()
    {
        float dt = Time.deltaTime;
        // A snapshot keeps indexes stable if a PanelUpdate opens or closes panels. A panel pushed
        // during the loop updates next frame.
        PanelType[] openPanels = panelStack.ToArray();
        for (int i = 0; i < openPanels.Length; i++)
        {
            BasePanel panel = panelDict[openPanels[i]];
            // Stacked panels hidden under a full-screen panel get no updates.
            if (panel.gameObject.activeSelf)
            {
                panel.PanelUpdate(dt);
            }
        }
    }
}
