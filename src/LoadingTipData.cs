/*
 * Reads loading tips; GetRandomDesc uses only the row count and takes the text from localization.
 */
using System;
using UnityEngine;

public class LoadingTipData : ICSVData<LoadingTipData>
{

    public LoadingTipData()
    {
        InitData("LoadingTipData");
    }

    public void RefreshData()
    {
        InitData("LoadingTipData");
    }

    public string GetDesc(int Id)
    {
        return GetProperty("Desc", Id);
    }

    /// <summary>
    /// 随机获取一条头文字提示,现使用多语言取代
    /// </summary>
    /// <returns></returns>
    public string GetRandomDesc()
    {
        // The upper bound is exclusive, so with four rows Id is 1–4, giving keys Tips_1 to Tips_4.
        int Id = UnityEngine.Random.Range(1, GetIDList().Count + 1);
        return LocalizationManager.Instance.GetText(StringUtils.Format("Tips_{0}", Id));
    }

}
