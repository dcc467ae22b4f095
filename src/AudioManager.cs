/// <summary>
/// 声音：音量存在SettingData里。没有音频设备，播放和暂停什么都不做。
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    public override void Init()
    {

    }

    /// <summary>
    /// Both volumes read and write SettingData's own fields, so the manager keeps no copy that
    /// could go stale.
    /// </summary>
    public float MusicVolume
    {
        get { return SettingData.Instance.settingData.musicVol; }
        set { SettingData.Instance.settingData.musicVol = value; }
    }

    public float SoundVolume
    {
        get { return SettingData.Instance.settingData.soundVol; }
        set { SettingData.Instance.settingData.soundVol = value; }
    }

    /// <summary>
    /// Play, pause and resume are empty, so callers get no effect.
    /// </summary>
    public void PlaySound(string soundName)
    {

    }

    public void PauseSound()
    {

    }

    public void UnPauseSound()
    {

    }
}
