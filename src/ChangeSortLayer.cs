/*
 * Recursively visits every child transform, depth first, starting from the transform passed to
 * ChangeSort.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ChangeSortLayer : MonoBehaviour
{
    public int AddSortOrder;
    public bool ApplyNow;

    private void ChangeSort(Transform tran)
    {
        for (int i = 0; i < tran.childCount; i++)
        {
            ChangeSort(tran.GetChild(i));
        }
    }
}
