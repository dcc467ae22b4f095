/*
 * Icon settings for each tracked object, serializable so they can be set in the inspector on each
 * MapIcon; the map reads category, sprite, scale, rotation and blinking, and writes state.
 */
using UnityEngine;

//图标界面中以Item形式的param参数
[System.Serializable]
public class MapIconParam
{
    public MapIconType category;
    public Sprite textureIcon;
    public float iconScale = 1f;//Item自身的缩放尺寸
    /// <summary>
    /// When true, SetMiniMapIconState turns the icon by the negative of the object's y rotation.
    /// </summary>
    public bool isRotate = false;//是否跟随旋转
    public string toolTip = string.Empty;
    public bool isShowToolTip = false;
    public bool isBlinking = false;
    public bool isShowArrow = false;
    public MapIconState state;
    public Animal animal;
}
