using UnityEngine;

namespace ZFramework
{
}

/// <summary>
/// ZFramework的单例基类，与MonoSingletonBase是同一个单例（同一个Instance）。
/// </summary>
public abstract class SingletonMonoBehaviour<T> : MonoSingletonBase<T> where T : MonoBehaviour
{
}
