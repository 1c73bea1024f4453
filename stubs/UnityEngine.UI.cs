// A plain stand-in for the Unity engine, not Unity itself: the UI slider and text that the game's
// scripts and the example call, drawing nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public class SliderEvent
        {
            readonly List<Action<float>> listeners = new List<Action<float>>();

            public void AddListener(Action<float> call)
            {
                listeners.Add(call);
            }

            internal void Invoke(float value)
            {
                foreach (Action<float> call in listeners)
                {
                    call(value);
                }
            }
        }

        public float minValue = 0, maxValue = 1;
        public SliderEvent onValueChanged = new SliderEvent();
        float current;

        /// <summary>
        /// Clamped to minValue..maxValue; a change is sent to onValueChanged.
        /// </summary>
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
    }

    public class Text : Behaviour
    {
        public string text;
        public Color32 color;
    }
}
