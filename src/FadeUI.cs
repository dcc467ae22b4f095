/*
 * Draws a cutout fade into a render texture. Setting Range writes the value to the material's
 * _Range, blits texture through the material into rt, and then refreshes the Mask. Editing
 * cutoutRange directly does not redraw.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RawImage))]
[RequireComponent(typeof(Mask))]
public class FadeUI : MonoBehaviour,IFade //继承IFade
{
    [SerializeField]
    Material mat;//效果材质

    [SerializeField]
    RenderTexture rt;

    [SerializeField]
    Texture texture;

    [SerializeField, Range(0, 1)]
    float cutoutRange = 0;//范围进度
    public float Range//范围
    {
        get { return cutoutRange; }
        set
        {
            cutoutRange = value;
            UpdateMaskCutout(cutoutRange);

        }
    }

    //更新遮罩
    void UpdateMaskCutout(float range)
    {
        mat.SetFloat("_Range", range);
        Graphics.Blit(texture, rt, mat);

        // Turning the Mask off and back on makes it refresh, so the newly blitted cutout shows.
        Mask mask = GetComponent<Mask>();
        mask.enabled = false;
        mask.enabled = true;

    }
}
