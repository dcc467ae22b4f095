/*
 * On Init, registers this object's guide ID with GuideEvent, with its RectTransform as the target
 * and its transform.
 */
using UnityEngine;

/// <summary>
/// 挂在引导目标UI上，把自身注册到GuideEvent的引导字典中
/// </summary>
public class GuideInfoCollect : MonoBehaviour
{
    /// <summary>
    /// 引导ID
    /// </summary>
    public int guideID;

    public void Init()
    {
        GuideEvent.Instance.AddGuideInfoDict(guideID, new GuideInfo(guideID, this.rectTransform()), transform);
    }
}
