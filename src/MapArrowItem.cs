/*
 * Mini map arrow that points from the player's icon toward the placed mark. Init copies size and
 * sprite from icon settings. Each UpdateInfo call rotates it by MiniMapSystem's mark angle and
 * hides it when the mark is closer than 15.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MapArrowItem : MonoBehaviour
{
    public Image icon;//图标
    public void Init(MapIconParam param, MapType mapType)
    {
        transform.localPosition = Vector3.zero;//设置相应图片位置
        transform.localEulerAngles = Vector3.zero;
        float scale = param.iconScale;
        transform.localScale = new Vector3(scale, scale, scale);
        icon.sprite = param.textureIcon;//设置相应图片的图片
        icon.SetNativeSize();//重置图片的大小
        // Sound icons keep a zero inner rotation, so only the arrow's own transform turns.
        if (param.category == MapIconType.Sound)
        {
            icon.transform.localEulerAngles = Vector3.zero;//若是声音，则其声位置标志应与物体无关
        }
        if (param.isShowToolTip)
        {
            
        }
        //判定是否为闪烁
        if (param.isBlinking)
        { 
            
        }
    }

    public void UpdateInfo(float dt)
    {
        // The angle is a z rotation away from up, and it is negative when the mark lies to the
        // right.
        transform.localEulerAngles = new Vector3(0, 0, MiniMapSystem.Instance.GetMarkItemAngle());
        // The arrow shows again on the first call where the distance is back at 15 or more.
        if (MiniMapSystem.Instance.GetMarkItemDistance() < 15f)
        {
            gameObject.SetActive(false);
            //依据距离决定是否收回
        }
        else
        {
            gameObject.SetActive(true);
        }
        
    }
}
