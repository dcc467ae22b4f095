/*
 * Fills one stat row of the weapon screen with a localized label, a number and a fill bar, chosen
 * by the stat ID. The bar tweens from its current fill to the new ratio over half a second.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Library;

public class GunInfoItem : BaseItem
{
    public TextMeshProUGUI gunInfoName;
    public TextMeshProUGUI gunInfoValue;
    public Image slider;

    /// <summary>
    /// IDs outside the three cases set only the label and tween the bar to 0.
    /// </summary>
    public void Init(int gunInfoID, GunDataParam gunDataParam)
    {
        gunInfoName.text = LocalizationManager.Instance.GetText(GunInfoData.Instance.GetName(gunInfoID));
        GunInfoType gunInfoType = (GunInfoType)gunInfoID;
        float value = 0;
        switch (gunInfoType)
        {
            case GunInfoType.Recoil:
                // For example, maxRecoil 10 and recoil 5 give a score of 2 and a bar of 0.2.
                float recoilScore =float.Parse((gunDataParam.maxRecoil / gunDataParam.recoil * 1f).ToString("F1"));
                gunInfoValue.text = recoilScore.ToString();
                value = recoilScore / gunDataParam.maxRecoil;
                break;
            case GunInfoType.WaistShotPrecision:
                gunInfoValue.text = gunDataParam.waistShotPrecision.ToString();
                value = gunDataParam.waistShotPrecision * 1f / gunDataParam.maxWaistShotPrecision;
                break;
            case GunInfoType.ShotDistance:
                // A bulletTime of 0.2 shows 100 and fills the bar fully.
                gunInfoValue.text = Mathf.FloorToInt(gunDataParam.bulletTime * 500).ToString();
                value = (gunDataParam.bulletTime * 500f) * 1f / 100f;
                break;
        }
        // The text has already been written, so only the bar keeps its old fill.
        if (float.IsNaN(value))
        {
            return;
        }
        //包含0 / 0 才会出现NAN
        var updateValue = slider.fillAmount;
        DOTween.To(() => updateValue, x => updateValue = x, value, 0.5f)
            .OnUpdate(() => {
                slider.fillAmount = updateValue;
            });
    }
}
