/*
 * Base list item whose two click hooks do nothing unless overridden.
 */
using Library;
using UnityEngine;

public class BaseItem : MonoBehaviour
{
    public virtual void OnItemClick()
    {

    }

    public virtual void OnItemClick(int value)
    {

    }
}
