/*
 * Holds one shared background Image and swaps its sprite by name from the big UI atlas, adding the
 * Image component on first use if the object has none. UIManager sets and enables it for
 * full-screen panels that have a configured background, and disables it for the rest.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 面板后面共用的背景图，精灵取自BigUIAtlas。
/// </summary>
public class UIBackGroundController : MonoSingletonBase<UIBackGroundController>
{
    private Image bgImage;

    public override void Init()
    {

    }

    private Image BgImage
    {
        get
        {
            if (bgImage == null)
            {
                bgImage = GetComponent<Image>();
                if (bgImage == null)
                {
                    bgImage = gameObject.AddComponent<Image>();
                }
            }
            return bgImage;
        }
    }

    public void SetBackGround(string spriteName)
    {
        BgImage.sprite = AtlasManager.Instance.GetSprite(AtlasType.BigUIAtlas, spriteName);
    }

    public void SetBgImageState(bool state)
    {
        BgImage.enabled = state;
    }
}
