// Stand-in for the Unity engine: blank assets, animation and sound that record what was played,
// render settings and the UI components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class Sprite : Object { }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float value) ? value : 0f;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public class Animator : Component
    {
        /// <summary>The state that Play was last given.</summary>
        public string lastPlayed;

        public void Play(string stateName) => lastPlayed = stateName;
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        /// <summary>How many times Play was called.</summary>
        public int timesPlayed;

        public void Play() => timesPlayed++;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }

    public class Image : Component
    {
        public Sprite sprite;
        private float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp(value, 0f, 1f);
        }
    }

    public class Dropdown : Component
    {
        public int value;
    }

    public class Button : Component
    {
        internal static Button selected;
        public readonly ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void Select() => selected = this;

        /// <summary>A Submit press clicks the selected button when it is active in the scene.</summary>
        internal static void Submit()
        {
            if (selected != null && selected.gameObject.active && Engine.objects.Contains(selected.gameObject))
                selected.onClick.Invoke();
        }

        public class ButtonClickedEvent
        {
            private readonly List<Action> listeners = new List<Action>();

            public void AddListener(Action call) => listeners.Add(call);
            public void RemoveListener(Action call) => listeners.Remove(call);
            public void Invoke()
            {
                foreach (Action call in listeners.ToArray())
                    call();
            }
        }
    }
}
