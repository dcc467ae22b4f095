/*
 * Keeps the most recently awakened instance in the static Instance, so bullets can reach its
 * preset through GetPresets.
 */
using UnityEngine;

/// <summary>
/// 子弹时间动作相机：开镜狙击预测击杀时，子弹通过它拿到当前的镜头预设
/// </summary>
public class AS_ActionCamera : MonoBehaviour
{
    public static AS_ActionCamera Instance;

    //当前使用的镜头预设
    public AS_ActionPreset preset;

    private void Awake()
    {
        Instance = this;
    }

    public AS_ActionPreset GetPresets()
    {
        return preset;
    }
}
