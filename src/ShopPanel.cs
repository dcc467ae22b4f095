/*
 * Shop screen. When it is initialised it builds one GiftItem for each gift id, and it refreshes
 * every item's buy button whenever it is shown or resumed. Two arrows follow the scrollbar's
 * position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class ShopPanel : BasePanel
{
    public Scrollbar scrollbar;
    public GameObject LeftArrow;
    public GameObject RightArrow;

    public Transform itemContainer;

    private List<GiftItem> giftItems = new List<GiftItem>();
    /// <summary>
    /// Hides the left arrow when the scrollbar value is below 0.02 and the right arrow when it is
    /// above 0.98. A value of 0.5 shows both. The activeInHierarchy checks skip redundant SetActive
    /// calls.
    /// </summary>
    public void OnScrollViewValueChange()
    {
        if (scrollbar.value < 0.02f)
        {
            LeftArrow.SetActive(false);
        }
        else if (!LeftArrow.activeInHierarchy)
        {
            LeftArrow.SetActive(true);
        }

        if (scrollbar.value > 0.98f)
        {
            RightArrow.SetActive(false);
        }
        else if (!RightArrow.activeInHierarchy)
        {
            RightArrow.SetActive(true);
        }
    }

    /// <summary>
    /// Loads a GiftItem prefab for each id in GiftData; int.Parse throws on an id that is not
    /// numeric. The local position, rotation and scale are reset after SetParent because SetParent
    /// keeps the world transform by default.
    /// </summary>
    public override void Init()
    {
        base.Init();
        List<string> idLists = GiftData.Instance.GetIDList();
        for (int i = 0; i < idLists.Count; i++)
        {
            GameObject itemObj = ResourcesManager.Instance.LoadUIItem("GiftItem");
            GiftItem giftItem = itemObj.GetComponent<GiftItem>();
            giftItem.Init(int.Parse(idLists[i]));
            giftItem.transform.SetParent(itemContainer);
            giftItem.transform.localPosition = Vector3.zero;
            giftItem.transform.localEulerAngles = Vector3.zero;
            giftItem.transform.localScale = Vector3.one;
            giftItems.Add(giftItem);
        }

    }
    public override void Show()
    {
        base.Show();
        for (int i = 0; i < giftItems.Count; i++)
        {
            giftItems[i].Show();
        }
    }

    /// <summary>
    /// Calling Show again on resume re-evaluates every buy button, so a gift bought while another
    /// panel was on top now shows as bought.
    /// </summary>
    public override void OnResume()
    {
        base.OnResume();
        Show();
    }

}
