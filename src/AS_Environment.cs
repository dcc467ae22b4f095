using UnityEngine;

/// <summary>
/// 狙击套件的环境设置（AS_SniperKit.Environment），游戏中没有用到它的成员
/// </summary>
public class AS_Environment : MonoBehaviour
{
}
