/*
 * Finds the scene's light and terrain and fits shadows and terrain detail to the device quality
 * level, once at Init and again whenever the quality setting changes.
 */
using UnityEngine;

public class EnvironmentMgr : MonoSingletonBase<EnvironmentMgr>
{
    private Light sceneLight;
    private Terrain terrain;

    public override void Init()
    {
        // FindObjectOfType returns one matching object, so only one light and one terrain are ever
        // adjusted.
        sceneLight = FindObjectOfType<Light>();
        terrain = FindObjectOfType<Terrain>();
        QualityOnChange(SettingData.Instance.QualityLevel);
        SettingData.Instance.QualityOnChange -= QualityOnChange;
        SettingData.Instance.QualityOnChange += QualityOnChange;
    }

    private void QualityOnChange(DevicesQualityLevel lv)
    {
        // If either object is missing, nothing is changed, not even the light's shadows.
        if (sceneLight == null || terrain == null)
        {
            return;
        }
        // Lower quality means fewer detail objects and a larger heightmap pixel error, which gives
        // coarser terrain; only High keeps soft shadows.
        switch (lv)
        {
            case DevicesQualityLevel.High:
                sceneLight.shadows = LightShadows.Soft;
                terrain.detailObjectDensity = 0.5f;
                terrain.heightmapPixelError = 40f;
                break;
            case DevicesQualityLevel.Mid:
                sceneLight.shadows = LightShadows.None;
                terrain.detailObjectDensity = 0.3f;
                terrain.heightmapPixelError = 120f;
                break;
            case DevicesQualityLevel.Low:
                sceneLight.shadows = LightShadows.None;
                terrain.detailObjectDensity = 0.1f;
                terrain.heightmapPixelError = 200f;
                break;
            default:
                break;
        }
    }
}
