// Stand-in for Unity's UI controls (Selectable, Button, Toggle, ToggleGroup, Slider, Scrollbar,
// ScrollRect), written for this project.
// What it really does: holds each control's state and raises its UnityEvent when the state changes
// (Toggle.isOn, Slider.value in 0..1); Scrollbar.value is a plain value. A toggle put in a ToggleGroup that
// turns on turns the group's others off first, as Unity's does. There is no input: a host or test sets the
// values or invokes onClick.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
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
                toggleGroup = value;
                toggleGroup.toggles.Add(this);
            }
        }

        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value) return;
                on = value;
                if (on && toggleGroup != null) toggleGroup.NotifyToggleOn(this);
                onValueChanged.Invoke(on);
            }
        }
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();

        internal void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle other in toggles)
            {
                if (other != toggle) other.isOn = false;
            }
        }
    }

    public class Slider : Selectable
    {
        [System.Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        public SliderEvent onValueChanged = new SliderEvent();

        float sliderValue;

        public float value
        {
            get { return sliderValue; }
            set
            {
                float v = Mathf.Clamp01(value);
                if (v == sliderValue) return;
                sliderValue = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public float value { get; set; }
    }

    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
    }
}
