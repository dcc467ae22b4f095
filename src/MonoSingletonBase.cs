/*
 * Gives each MonoBehaviour subclass a single lazily obtained instance. Instance reuses a cached
 * component, otherwise finds one in the scene, otherwise adds one to a new GameObject named
 * "(Singleton)" plus the type name. Instance never calls Init; other code must call it.
 */
using UnityEngine;
using System;

public abstract class MonoSingletonBase<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T instance;

    /// <summary>
    /// 单例的初始化
    /// </summary>
    public abstract void Init();

    /// <summary>
    /// 继承MonoSingleton的类，构造函数向外屏蔽
    /// </summary>
    protected MonoSingletonBase()
    {
    }

    public static T Instance
    {
        get
        {
            if (MonoSingletonBase<T>.instance == null)
            {
                MonoSingletonBase<T>.instance = UnityEngine.Object.FindObjectOfType<T>();
                if (MonoSingletonBase<T>.instance == null)
                {
                    GameObject gameObject = new GameObject();
                    gameObject.name = "(Singleton)" + typeof(T).ToString();
                    MonoSingletonBase<T>.instance = gameObject.AddComponent<T>();
                }
            }
            return MonoSingletonBase<T>.instance;
        }
    }
}
