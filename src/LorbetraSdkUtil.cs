/*
 * Bridges Unity and the Android activity for ads and event logging, using AndroidJavaClass calls
 * on UnityPlayer's currentActivity. GetInstance creates a persistent GameObject named
 * CALLBACK_OBJ. CreateAd stores one callback per ad position and passes that object name plus
 * "OnAdCallback" to the Java side. The Java side then answers through OnAdCallback with a
 * "position|result" string, which is routed to the stored callback. The Java-calling methods catch
 * and log exceptions instead of throwing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LorbetraSdkUtil : MonoBehaviour
{
    /// <summary>
    /// The Java side is given this name to reach the callback object, so the GameObject must keep
    /// it.
    /// </summary>
    public const string CALLBACK_OBJ = "LorbetraSdkUtil";

    public const bool isDefaultOk = false;

    private static LorbetraSdkUtil instance;

    private Dictionary<string, Action<bool>> callbackMap = new Dictionary<string, Action<bool>>();

    /// <summary>
    /// 获取游戏实例
    /// </summary>
    /// <returns>The instance.</returns>
    public static LorbetraSdkUtil GetInstance()
    {
        if (instance == null)
        {
            // AddComponent runs Awake immediately, and Awake sets instance, so the return below
            // yields the new component.
            GameObject go = new GameObject(CALLBACK_OBJ);

            go.AddComponent<LorbetraSdkUtil>();
        }

        return instance;
    }

    void Awake()
    {
        //防销毁
        DontDestroyOnLoad(this.gameObject);
        // The most recent Awake wins; OnDestroy clears the field so the next GetInstance builds a
        // fresh object.
        instance = this;
    }

    void OnDestroy()
    {
        instance = null;
    }

    /// <summary>
    /// 播放广告回调
    /// </summary>
    public void OnAdCallback(string positionAdResult)
    {
        // A missing result part defaults to "0", and "0" is the only value treated as success.
        // "pos|0" and "pos" call back true, while "pos|1" calls back false. Nothing runs if no
        // callback, or a null one, was registered for the position.
        string[] values = positionAdResult.Split('|');
        string adPostionName = values[0];
        string isSuccess = values.Length > 1 ? values[1] : "0";

        if (callbackMap.ContainsKey(adPostionName) && callbackMap[adPostionName] != null)
        {
            callbackMap[adPostionName](isSuccess == "0");
        }
    }

    /// <summary>
    /// 显示广告
    /// </summary>
    /// <param name="adPostionName">广告位名称.</param>
    /// <param name="callback">播放广告回调</param>
    public void CreateAd(string adPostionName, Action<bool> callback = null)
    {
        Debug.Log("CreateAd:" + adPostionName);
        try
        {
            // Registering again for the same position replaces the earlier callback. It is stored
            // before the Java call, so it is already in place when the reply arrives.
            callbackMap[adPostionName] = callback; //录入广告播放回调
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("unityShowAd", adPostionName, CALLBACK_OBJ, "OnAdCallback");
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-ShowAD:" + e);
        }
    }

    /// <summary>
    /// 广告是否可用
    /// </summary>
    public bool IsEnabledAd(string adPostionName)
    {
        // Stays false if the Java call throws.
        bool isActive = false;
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                isActive = ajo.Call<bool>("unityIsEnabledAd", adPostionName);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-IsEnabledAd:" + e);
        }
        return isActive;
    }

    #region 国外Sdk
    /// <summary>
    /// log event
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="value">value</param>
    public void LogEvent(string key, string value = "")
    {
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                ajo.Call("unityLogEvent", key, value);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }
    /// <summary>
    /// LogEvent with parameters
    /// </summary>
    /// <param name="key">key</param>
    /// <param name="dic">parameters</param>
    public void LogEvent(string key, Dictionary<string, string> dic)
    {
        try
        {
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
                // The Java side supplies the map object; every pair is put into it before the map
                // is passed to unityLogEvent.
                AndroidJavaObject map = ajo.Call<AndroidJavaObject>("unityLogEventMap");
                foreach (var pair in dic)
                {
                    map.Call("put", pair.Key, pair.Value);
                }
                ajo.Call("unityLogEvent", key, map);
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Unity-LogEvent:" + e);
        }
    }
    #endregion
}
