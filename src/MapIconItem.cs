/*
 * Map icon bound to one MapIcon. Init copies the icon's scale and sprite, moves it behind its
 * siblings and shows it. Blinking icons also start an endless fade in and out. The map system sets
 * the icon's position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class MapIconItem : MonoBehaviour
{
    public Image icon;//图标 
    public MapIcon mapIconObj;//表示与某物体挂钩的图标Item
    public void Init(MapIcon mapIcon, MapType mapType)
    {
        this.mapIconObj = mapIcon;
        transform.localPosition = Vector3.zero;//设置相应图片位置
        transform.localEulerAngles = Vector3.zero;
        float scale = mapIcon.mapIconParam.iconScale;
        transform.localScale = new Vector3(scale, scale, scale);
        icon.sprite = mapIcon.mapIconParam.textureIcon;//设置相应图片的图片
        icon.SetNativeSize();//重置图片的大小
        // As the first sibling it renders first, so it draws under every sibling already in the
        // container.
        transform.SetAsFirstSibling();//最先被渲染
        gameObject.SetActive(true);

        if (mapIconObj.mapIconParam.isShowToolTip)//是否展示Item上的信息  
        {
            
        }
        //判定是否为闪烁
        if (mapIconObj.mapIconParam.isBlinking)
        { 
           icon.color = new Color(1f, 1f, 1f, 1f);
            // The item comes from a pool, so this kills any fade left over from an earlier Init
            // under the same instance ID before a new loop starts; the colour reset above makes
            // the new fade start at full opacity.
            DOTween.Kill(this.GetInstanceID(), false);
           icon.DOFade(0, 0.5f).SetLoops(-1, LoopType.Yoyo).SetId(this.GetInstanceID());
        }
    }

    public void UpdateInfo(float dt)
    {

    }
}
