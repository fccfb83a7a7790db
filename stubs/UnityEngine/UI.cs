// Stand-in for Unity's UI (Text, Image, Button, Slider) and EventSystem: they keep what the game sets; nothing is drawn.
using System;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Material material;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1f;
        float _value;

        public float value
        {
            get { return _value; }
            set { _value = Math.Clamp(value, minValue, maxValue); }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public static EventSystem current;

        public EventSystem() { current = this; }

        /// <summary>
        /// Taps come from the host's own commands, never over a button.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId) { return false; }
    }
}
