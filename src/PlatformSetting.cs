/*
 * At startup, caps the frame rate at 30 and creates the SDK utility and the payment manager.
 */
using UnityEngine;

/// <summary>
/// 平台启动设置：帧率和SDK、计费桥的初始化。
/// </summary>
public class PlatformSetting : MonoSingletonBase<PlatformSetting>
{
    public override void Init()
    {
        Application.targetFrameRate = 30;
        LorbetraSdkUtil.GetInstance();
        PayBuild.PayBuildPayManage.Instance.Init();
    }
}
