// Plain stand-in for the Unity engine: cameras, renderers, canvases, the UI's slider and image, and TextMesh Pro's text and dropdown.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0, 0, 1, 1);
    }

    [Serializable]
    public class Material
    {
        public Color color;
        /// <summary>
        /// Ignores the name, so any property sets color; Unity sets only the named shader property.
        /// </summary>
        public void SetColor(string parName, Color parColor) { color = parColor; }
    }

    public class Renderer : Component
    {
        public Material material = new Material();
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }
}

namespace UnityEngine.UI
{
    public class Slider : Behaviour
    {
        public float minValue = 0;
        public float maxValue = 1;
        [SerializeField] private float Value;

        public float value
        {
            get => Value;
            set => Value = Math.Clamp(value, minValue, maxValue);
        }
    }

    public class Image : Behaviour
    {
        public Color color;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Behaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : UnityEngine.Behaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string parText) { text = parText; }
        }

        public List<OptionData> options = new List<OptionData>();
        public bool interactable = true;
        public UnityEvent<int> onValueChanged = new UnityEvent<int>();
        [UnityEngine.SerializeField] private int Value;

        public int value
        {
            get => Value;
            // Unlike TextMesh Pro, no clamping to the options range or shown-text refresh happens
            // here.
            set
            {
                if (Value == value)
                    return;
                Value = value;
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue() { }
    }
}
