/*
 * Lets the player set music and sound volume, a sensitivity value and one of three quality levels.
 * Init copies the stored values into the sliders and toggles and applies both volumes to
 * AudioManager. After that, each control's handler writes its new value back to SettingData, and
 * the volume handlers also update AudioManager at once. Show localizes the labels and, like
 * OnResume and Hide, requests an ad.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : BasePanel
{
    public TextMeshProUGUI soundName;
    public TextMeshProUGUI musicName;
    public TextMeshProUGUI title;


    public Slider musicSlider;
    public Slider soundSlider;
    public Slider sensitiveSlider;

    public Toggle highToggle;
    public Toggle midToggle;
    public Toggle lowToggle;

    public override void Init()
    {
        base.Init();
        //初始化声音大小
        musicSlider.value = SettingData.Instance.settingData.musicVol;
        soundSlider.value = SettingData.Instance.settingData.soundVol;
        sensitiveSlider.value = SettingData.Instance.Sensitive;

        // Only the toggle matching the stored level is switched on; the three checks are
        // independent.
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
        // Volumes are applied from the freshly loaded sliders, so playback matches the saved
        // settings once the panel is built.
        AudioManager.Instance.MusicVolume = musicSlider.value;
        AudioManager.Instance.SoundVolume = soundSlider.value;

    }

    public override void Show()
    {
        base.Show();
        title.text = LocalizationManager.Instance.GetText("设置");
        soundName.text = LocalizationManager.Instance.GetText("音效");
        musicName.text = LocalizationManager.Instance.GetText("音乐");

        AdManager.Instance.PlayerAD(AdType.SettingPanel_Show);
    }

    public override void OnResume()
    {
        base.OnResume();
        AdManager.Instance.PlayerAD(AdType.SettingPanel_Show);
    }

    public override void Hide()
    {
        base.Hide();
        AdManager.Instance.PlayerAD(AdType.SettingPanel_Hide);
    }

    public void CloseBtnClick()
    {
        UIManager.Instance.HidePanel();
    }

    public void OnSoundSliderValueChange(float value)
    {
        // The handler reads the slider rather than the parameter; both hold the new value when the
        // slider raises the event.
        AudioManager.Instance.SoundVolume = soundSlider.value;
        SettingData.Instance.settingData.soundVol = soundSlider.value;
    }

    public void OnMusicSliderValueChange(float value)
    {
        AudioManager.Instance.MusicVolume = musicSlider.value;
        SettingData.Instance.settingData.musicVol = musicSlider.value;
    }

    public void HighQualityOnClick(bool v)
    {
        // Acts only when the toggle turns on, so turning this toggle off leaves the stored level
        // unchanged.
        if (v == true)
        {
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.High;
        }
    }

    public void MidQualityOnClick(bool v)
    {
        if (v == true)
        {
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.Mid;
        }
    }

    public void LowQualityOnClick(bool v)
    {
        if (v == true)
        {
            SettingData.Instance.PlayerSettingQualityLevel = DevicesQualityLevel.Low;
        }
    }

    public void OnSensitiveValueChange(float v)
    {
        // Sensitivity is stored as given, with no mirror in AudioManager.
        SettingData.Instance.Sensitive = v;
    }
}
