/*
 * Base page whose Show and Hide toggle the GameObject's active state, while Init and PageUpdate
 * are empty hooks for subclasses.
 */
using Library;
using UnityEngine;

namespace Library
{
    public class BasePage : MonoBehaviour
    {
        public virtual void Init()
        {

        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
        }

        public virtual void Hide()
        {
            gameObject.SetActive(false);
        }

        public virtual void PageUpdate(float dt)
        {

        }
    }
}
