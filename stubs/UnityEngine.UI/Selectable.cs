// Stand-in for Unity's UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar,
// ScrollRect), written for this project.
// What it really does: holds each control's state and raises its UnityEvent when the state changes
// (Toggle.isOn, Slider.value, Scrollbar.value), with a ToggleGroup switching the other toggles off.
// There is no input: a host or test sets the values or invokes onClick.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [System.Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        bool on;
        ToggleGroup toggleGroup;

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.toggles.Remove(this);
                toggleGroup = value;
                if (toggleGroup != null)
                {
                    toggleGroup.toggles.Add(this);
                    if (on) toggleGroup.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                // As in Unity: turning a toggle on switches the rest of its group off, and in a group
                // that does not allow switching off, the last toggle on stays on. (Unity applies this
                // only while both are active; here it always applies, the state Unity reaches once
                // they are shown.)
                if (toggleGroup != null)
                {
                    if (on || (!toggleGroup.AnyTogglesOn() && !toggleGroup.allowSwitchOff))
                    {
                        on = true;
                        toggleGroup.NotifyToggleOn(this);
                    }
                }
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal readonly List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles.ToArray())
            {
                if (other != toggle) other.isOn = false;
            }
        }

        internal bool AnyTogglesOn()
        {
            foreach (Toggle toggle in toggles)
            {
                if (toggle.isOn) return true;
            }
            return false;
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        public float minValue = 0f;
        public float maxValue = 1f;

        float sliderValue;

        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [System.Serializable]
        public class ScrollEvent : UnityEvent<float>
        {
        }

        public ScrollEvent onValueChanged = new ScrollEvent();

        float barValue;

        public float value
        {
            get { return barValue; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == barValue) return;
                barValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour
    {
    }
}
