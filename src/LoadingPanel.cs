/*
 * Runs the persistent loading screen for two kinds of scene load, each driven by its own
 * coroutine. The UI-scene version eases the slider toward UIManager's count of loaded panels,
 * fills it to 100% and then hides itself. The game-scene version mirrors PublicSceneObj's 0–100
 * progress value each frame until EndLoadGameScene hides the panel. Both start by showing the
 * panel and filling the tip and label texts.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class LoadingPanel : MonoBehaviour
{
    public static LoadingPanel Instance = null;
    public TextMeshProUGUI tipText;
    public TextMeshProUGUI progressUIText;
    public TextMeshProUGUI sliderText;
    public TextMeshProUGUI title;//提示
    public TextMeshProUGUI sliderTips;//LoadingTip
    public Slider loadingSlider;

    /// <summary>
    /// 初始化方法
    /// </summary>
    public void Init()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        // Keeps the panel alive across scene changes, so it stays on screen while scenes are
        // loaded.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// 开始加载UI场景
    /// </summary>
    public void StartLoadUISceneProgress()
    {
        // The analytics event is logged only when the guide ID is 0.
        if (PlayerData.Instance.playerData.guideInfo.guideId == 0)
        {
            LorbetraSdkUtil.GetInstance().LogEvent("GameLoadingStart", new System.Collections.Generic.Dictionary<string, string>() { { "state", "1" } });
        }
        this.gameObject.SetActive(true);
        StartCoroutine(this.IELoadUISceneProgress());
    }

    /// <summary>
    /// 开始加载游戏场景
    /// </summary>
    public void StartLoadGameSceneProgress()
    {
        this.gameObject.SetActive(true);
        StartCoroutine(this.IELoadGameSceneProgress());
    }

    /// <summary>
    /// 加载UI场景进度
    /// </summary>
    /// <returns></returns>
    private IEnumerator IELoadUISceneProgress()
    {
        progressUIText.text = "0";
        loadingSlider.value = 0;
        tipText.text = LoadingTipData.Instance.GetRandomDesc();
        sliderText.text = LocalizationManager.Instance.GetText("正在加载");
        title.text = LocalizationManager.Instance.GetText("提示");
        sliderTips.text = LocalizationManager.Instance.GetText("LoadingTip");

        float progressVal = 0;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        // The slider trails the real progress, moving by at most 0.02 per frame until it reaches
        // loadingPanelIndex / loadingPanelCount. If all panels are already loaded, this loop is
        // skipped.
        while (UIManager.Instance.loadingPanelIndex < UIManager.Instance.loadingPanelCount)
        {
            yield return wait;
            // The float cast prevents integer division: 3 of 10 panels gives 0.3, not 0.
            float percent = (UIManager.Instance.loadingPanelIndex / (float)UIManager.Instance.loadingPanelCount);
            if (progressVal < percent)
            {
                progressVal += 0.02f;
                loadingSlider.value = progressVal;
                progressUIText.text = StringUtils.Format("{0}%", (int)(progressVal * 100));
            }
        }
        // Once loading ends, the bar fills at 0.04 per frame. From 0.3 that takes about 18 frames
        // to reach 100%.
        while (progressVal < 1)
        {
            progressVal += 0.04f;
            progressVal = Mathf.Clamp01(progressVal);
            progressUIText.text = StringUtils.Format("{0}%", (int)(progressVal * 100));
            loadingSlider.value = progressVal;

            yield return wait;
        }
        EndLoadUIScene();
    }

    /// <summary>
    /// 加载游戏场景进度
    /// </summary>
    /// <returns></returns>
    private IEnumerator IELoadGameSceneProgress()
    {
        progressUIText.text = "0";
        loadingSlider.value = 0;

        tipText.text = LoadingTipData.Instance.GetRandomDesc();
        sliderText.text = LocalizationManager.Instance.GetText("正在加载");
        title.text = LocalizationManager.Instance.GetText("提示");
        sliderTips.text = LocalizationManager.Instance.GetText("LoadingTip");

        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        // Shows the progress value directly as a percentage. Deactivating the object in
        // EndLoadGameScene stops this coroutine.
        while (PublicSceneObj.Instance.loadGameSceneProgress <= 100)
        {
            float precent = PublicSceneObj.Instance.loadGameSceneProgress / 100f;
            progressUIText.text = StringUtils.Format("{0}%", PublicSceneObj.Instance.loadGameSceneProgress);
            loadingSlider.value = precent;
            yield return wait;
        }
    }

    /// <summary>
    /// 结束加载UI场景
    /// </summary>
    public void EndLoadUIScene()
    {
        if (PlayerData.Instance.playerData.guideInfo.guideId == 0)
        {
            LorbetraSdkUtil.GetInstance().LogEvent("GameLoadingEnd", new System.Collections.Generic.Dictionary<string, string>() { { "state", "1" } });
        }
        // Deactivating the object also stops any coroutine still running on it. The slider reset
        // leaves it empty for the next load.
        this.gameObject.SetActive(false);
        loadingSlider.value = 0;
    }

    /// <summary>
    /// 结束加载游戏场景
    /// </summary>
    public void EndLoadGameScene()
    {
        this.gameObject.SetActive(false);
        loadingSlider.value = 0;
    }
}
