/*
 * Drives the in-game pause menu. Init loads the saved volume, sensitivity and quality settings
 * into the controls and applies the volumes. Show and OnResume pause the game, and Hide resumes
 * it. Free levels show a settle button instead of the return-home button. Settle opens the level
 * conclusion with the kill list, or goes home if nothing was killed. The slider and toggle
 * handlers write each change straight to AudioManager and SettingData.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class PausePanel : BasePanel
{
    public Button goHomeBtn;
    public Button conclusionBtn;
    public Button continueBtn;
    public TextMeshProUGUI title;
    public TextMeshProUGUI soundName;
    public TextMeshProUGUI musicName;
    public TextMeshProUGUI gohomeBtnText;
    public TextMeshProUGUI conclusionBtnText;
    public TextMeshProUGUI continueBtnText;
    public TextMeshProUGUI conclusionBtnTip;
    public Slider musicSlider;
    public Slider soundSlider;
    public Slider sensitiveSlider;
    public Toggle highToggle;
    public Toggle midToggle;
    public Toggle lowToggle;

    public override void Init()
    {
        base.Init();
        musicSlider.value = SettingData.Instance.settingData.musicVol;
        soundSlider.value = SettingData.Instance.settingData.soundVol;
        sensitiveSlider.value = SettingData.Instance.Sensitive;
        // Only the toggle for the saved quality level is turned on.
        if (SettingData.Instance.PlayerSettingQualityLevel == DevicesQualityLevel.High)
        {
            highToggle.isOn = true;
        }
        if (SettingData.Instance.PlayerSettingQualityLevel == DevicesQualityLevel.Mid)
        {
            midToggle.isOn = true;
        }
        if (SettingData.Instance.PlayerSettingQualityLevel == DevicesQualityLevel.Low)
        {
            lowToggle.isOn = true;
        }
        AudioManager.Instance.MusicVolume = musicSlider.value;
        AudioManager.Instance.SoundVolume = soundSlider.value;

    }

    public override void Show()
    {
        base.Show();
        // Free levels offer settling the results, and other levels offer only returning home.
        bool isFreeLevel = DataManager.Instance.GetIsFreeLevel(PlayerData.Instance.CurSelectLevelId);
        conclusionBtn.gameObject.SetActive(isFreeLevel);
        goHomeBtn.gameObject.SetActive(!isFreeLevel);
        title.text = LocalizationManager.Instance.GetText("暂停");
        soundName.text = LocalizationManager.Instance.GetText("音效");
        musicName.text = LocalizationManager.Instance.GetText("音乐");
        gohomeBtnText.text = LocalizationManager.Instance.GetText("返回主界面");
        conclusionBtnText.text = LocalizationManager.Instance.GetText("结算");
        continueBtnText.text = LocalizationManager.Instance.GetText("继续");
        conclusionBtnTip.text = LocalizationManager.Instance.GetText("回到主界面");
        AdManager.Instance.PlayerAD(AdType.open_pause_page, null);
        GameMgr.Instance.GamePause();
    }

    public override void OnResume()
    {
        base.OnResume();
        AdManager.Instance.PlayerAD(AdType.open_pause_page, null);
        GameMgr.Instance.GamePause();
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.PausePanel_Hide, null);
        GameMgr.Instance.GameResume();
    }

    public void GoHomeBtnClick()
    {
        // Loads the UI scene directly by name, then logs the level ID as a quit event.
        SceneManager.LoadScene("UIScene");
        LorbetraSdkUtil.GetInstance().LogEvent("Level_Quit", new Dictionary<string, string>() { { "state", PlayerData.Instance.CurSelectLevelId.ToString() } });
    }

    public void ContinueBtnClick()
    {
        UIManager.Instance.HidePanel();
    }

    public void ConclusionBtnClick()
    {
        // With no kills there is nothing to settle, so the button acts like returning home.
        if (GameData.Instance.killAnimalList.Count < 1)
        {
            GoHomeBtnClick();
            return;
        }
        // The conclusion data is set before that panel is shown.
        LevelConclusionPanel.Instance.SetData(GameData.Instance.killAnimalList);
        UIManager.Instance.HidePanel();
        UIManager.Instance.ShowPanel(PanelType.LevelConclusionPanel);
    }

    public void OnSoundSliderValueChange(int value)
    {
        // Reads the slider itself rather than the int parameter, then applies the value and stores
        // it in settings.
        AudioManager.Instance.SoundVolume = soundSlider.value;
        SettingData.Instance.settingData.soundVol = soundSlider.value;
    }

    public void OnMusicSliderValueChange(int value)
    {
        AudioManager.Instance.MusicVolume = musicSlider.value;
        SettingData.Instance.settingData.musicVol = musicSlider.value;
    }


    public void HighQualityOnClick(bool v)
    {
        // A toggle group also reports the toggle being turned off with false, so only the true
        // call changes the quality.
        if (v)
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.High;

    }
    public void MidQualityOnClick(bool v)
    {
        if (v)
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.Mid;
    }
    public void LowQualityOnClick(bool v)
    {

        if (v)
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.Low;
    }

    public void OnSensitiveValueChange(float v)
    {
        SettingData.Instance.Sensitive = v;
    }
}
