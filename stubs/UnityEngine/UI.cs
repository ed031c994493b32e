// Stand-in for the engine's UI controls (UnityEngine.UI) and their events: no drawing, only the
// members the scripts in src/ and the host call. A value change fires onValueChanged, also when code sets it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class UnityEventBase
    {
        protected List<Delegate> listeners = new List<Delegate>();

        internal UnityEventBase Copy()
        {
            var copy = (UnityEventBase)MemberwiseClone();
            copy.listeners = new List<Delegate>(listeners);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(Action call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (Action call in listeners.ToArray()) call();
        }
    }

    public class UnityEvent<T> : UnityEventBase
    {
        public void AddListener(Action<T> call) => listeners.Add(call);

        public void Invoke(T value)
        {
            foreach (Action<T> call in listeners.ToArray()) call(value);
        }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    /// <summary>A control holding one value; setting a different value fires onValueChanged.</summary>
    public abstract class ValueSelectable<T> : Selectable
    {
        private T _value;

        public UnityEvent<T> onValueChanged { get; } = new UnityEvent<T>();

        protected T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Toggle : ValueSelectable<bool>
    {
        public bool isOn { get => Value; set => Value = value; }
    }

    public class Slider : ValueSelectable<float>
    {
        /// <summary>
        /// Unlike Unity, whose Slider clamps its value to a minimum and maximum (0 to 1 by default)
        /// and can round to whole numbers, this stub keeps any value, such as 50.
        /// </summary>
        public float value { get => Value; set => Value = value; }
    }

    public class Dropdown : ValueSelectable<int>
    {
        public int value { get => Value; set => Value = value; }
    }

    public class Scrollbar : ValueSelectable<float>
    {
        /// <summary>
        /// Unity clamps a Scrollbar's value to the range 0 to 1; this stub keeps any value.
        /// </summary>
        public float value { get => Value; set => Value = value; }
    }

    public class InputField : ValueSelectable<string>
    {
        public InputField() => text = "";

        public string text { get => Value; set => Value = value; }
    }

    public class Button : Selectable
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Text : Behaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; }
    }

    public class ScrollRect : Behaviour
    {
        public RectTransform content { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
    }
}
