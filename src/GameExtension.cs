/*
 * Adds an extension method on LorbetraSdkUtil that asks the current Android activity for the
 * remaining daily gift count; the receiver itself is not used.
 */
#region 命名空间
using System;
using UnityEngine;
#endregion

public static class GameExtension
{
    /// <summary>
    /// 获得每日礼包剩余次数
    /// </summary>
    public static int GetDailyGiftTimes(this LorbetraSdkUtil self)
    {
        // The value 20 is returned unchanged if creating the Java class or making the call throws.
        int giftTimes = 20;
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                giftTimes = ajo.Call<int>("unityGetDailyGiftTimes");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-unityGetDailyGiftTimes:" + e);
        }
        return giftTimes;
    }
}
