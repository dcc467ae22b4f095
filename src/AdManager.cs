/*
 * Forwards each ad request to LorbetraSdkUtil under the enum member's name, and Init does nothing.
 */
using System;

/// <summary>
/// 广告：AdType的名字就是发给SDK的广告位名。
/// </summary>
public class AdManager : MonoSingletonBase<AdManager>
{
    public override void Init()
    {

    }

    /// <summary>
    /// 播放广告位position，结果（激励广告）通过onResult返回
    /// </summary>
    public void PlayerAD(AdType position, Action<bool> onResult = null)
    {
        // onResult is passed on unchanged, even when it is null.
        LorbetraSdkUtil.GetInstance().CreateAd(position.ToString(), onResult);
    }
}
