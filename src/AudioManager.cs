/// <summary>
/// 声音：音量存在SettingData里。没有音频设备，声音不会真正播放，只保留状态。
/// </summary>
public class AudioManager : MonoSingletonBase<AudioManager>
{
    private bool isPause;

    public override void Init()
    {
        isPause = false;
    }

    public float MusicVolume
    {
        get { return SingletonBase<SettingData>.Instance.settingData.musicVol; }
        set { SingletonBase<SettingData>.Instance.settingData.musicVol = value; }
    }

    public float SoundVolume
    {
        get { return SingletonBase<SettingData>.Instance.settingData.soundVol; }
        set { SingletonBase<SettingData>.Instance.settingData.soundVol = value; }
    }

    /// <summary>
    /// 播放音效（暂停或静音时不播）
    /// </summary>
    public void PlaySound(string soundName)
    {
        if (isPause || SoundVolume <= 0f)
        {
            return;
        }
        // 没有音频输出，这里不做任何事
    }

    public void PauseSound()
    {
        isPause = true;
    }

    public void UnPauseSound()
    {
        isPause = false;
    }
}
