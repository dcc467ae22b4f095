using UnityEngine;

/// <summary>
/// 子弹时间动作相机：开镜狙击预测击杀时，子弹通过它拿到当前的镜头预设
/// </summary>
public class AS_ActionCamera : MonoBehaviour
{
    public static AS_ActionCamera Instance;

    //当前使用的镜头预设，空时用同物体上的（没有就加一个）
    public AS_ActionPreset preset;

    private void Awake()
    {
        Instance = this;
    }

    public AS_ActionPreset GetPresets()
    {
        if (preset == null)
        {
            preset = GetComponent<AS_ActionPreset>();
            if (preset == null)
            {
                preset = gameObject.AddComponent<AS_ActionPreset>();
            }
        }
        return preset;
    }
}
