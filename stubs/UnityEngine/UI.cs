// Stand-in for Unity's UI (UnityEngine.UI) and events (UnityEngine.Events): the components hold
// their state, raise their events, and describe themselves for the screen command.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        UnityAction listeners;

        public void AddListener(UnityAction call)
        {
            listeners += call;
        }

        public void Invoke()
        {
            if (listeners != null)
            {
                listeners();
            }
        }
    }

    public class UnityEvent<T0>
    {
        UnityAction<T0> listeners;

        public void AddListener(UnityAction<T0> call)
        {
            listeners += call;
        }

        public void Invoke(T0 arg0)
        {
            if (listeners != null)
            {
                listeners(arg0);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;

        internal override string Describe()
        {
            return "\"" + text + "\"";
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Material material;
        Sprite shownSprite;

        public Sprite overrideSprite
        {
            get { return shownSprite ?? sprite; }
            set { shownSprite = value; }
        }

        internal override string Describe()
        {
            return "image " + (overrideSprite == null ? "blank" : overrideSprite.name) + (material == null ? "" : " (" + material.name + ")") + (enabled ? "" : " (off)");
        }
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        /// <summary>What a typed command does to this control.</summary>
        internal virtual void Press(string argument)
        {
        }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// This raises onClick even when interactable is false; Unity's Button ignores a click on a
        /// button that is not interactable.
        /// </summary>
        internal override void Press(string argument)
        {
            onClick.Invoke();
        }

        internal override string Describe()
        {
            return interactable ? "button" : "button (disabled)";
        }
    }

    public class ToggleGroup : Behaviour
    {
        internal List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable
    {
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
        ToggleGroup toggleGroup;
        bool on;

        public ToggleGroup group
        {
            // Null throws here, and a toggle moved to another group stays listed in the first;
            // Unity accepts null and unregisters the toggle from its old group.
            set
            {
                toggleGroup = value;
                value.toggles.Add(this);
            }
        }

        /// <summary>Turning one on in a group turns the others off first, each raising its event.</summary>
        public bool isOn
        {
            get { return on; }
            set
            {
                if (on == value)
                {
                    return;
                }
                if (value && toggleGroup != null)
                {
                    foreach (Toggle other in toggleGroup.toggles)
                    {
                        if (other != this)
                        {
                            other.isOn = false;
                        }
                    }
                }
                on = value;
                onValueChanged.Invoke(on);
            }
        }

        internal override void Press(string argument)
        {
            // A toggle in a group stays on when pressed again, as the group allows no switch-off.
            isOn = toggleGroup != null || !isOn;
        }

        internal override string Describe()
        {
            return "toggle " + (on ? "on" : "off");
        }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// Setting a bound here leaves value as it is; Unity clamps value again when minValue or
        /// maxValue changes.
        /// </summary>
        public float minValue = 0f;
        public float maxValue = 1f;
        public UnityEvent<float> onValueChanged = new UnityEvent<float>();
        float current;

        public float value
        {
            get { return current; }
            set
            {
                float clamped = Math.Clamp(value, minValue, maxValue);
                if (clamped != current)
                {
                    current = clamped;
                    onValueChanged.Invoke(current);
                }
            }
        }

        internal override void Press(string argument)
        {
            value = float.Parse(argument, CultureInfo.InvariantCulture);
        }

        internal override string Describe()
        {
            return "slider " + current.ToString("0.##", CultureInfo.InvariantCulture);
        }
    }

    public class Dropdown : Selectable
    {
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        int chosen;

        /// <summary>Choosing an option shows its text in the caption and raises onValueChanged.</summary>
        public int value
        {
            get { return chosen; }
            // An index outside options, or a missing captionText, throws here; Unity clamps the
            // index to the options and skips an unset caption.
            set
            {
                if (chosen == value)
                {
                    return;
                }
                chosen = value;
                captionText.text = options[value].text;
                onValueChanged.Invoke(value);
            }
        }

        internal override string Describe()
        {
            return "dropdown";
        }

        public class OptionData
        {
            public string text;

            public OptionData(string text)
            {
                this.text = text;
            }
        }
    }
}
