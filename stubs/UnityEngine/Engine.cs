// Stand-in for the Unity engine: the frame loop, scenes, time, input and the application.
// The host (the example, the tests) registers scene builders, holds keys and runs frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The host's scene builders by build index.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static int SceneIndex { get; private set; } = -1;
        /// <summary>Set by Application.Quit: the host stops.</summary>
        public static bool HasQuit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly HashSet<GameObject> destroyed = new HashSet<GameObject>();
        internal static int? pendingScene;
        private static double clock;
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Clears the scene and builds scene index with the host's builder.</summary>
        public static void Load(int index)
        {
            pendingScene = null;
            objects.Clear();
            destroyed.Clear();
            Physics.Clear();
            Button.selected = null;
            SceneIndex = index;
            if (Scenes.TryGetValue(index, out Action build))
                build();
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void Step(float deltaTime)
        {
            clock += deltaTime;
            Time.time = (float)clock;
            Time.deltaTime = deltaTime;
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>().Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            // Sent once per Step; Unity runs FixedUpdate on its own fixed timestep, zero or
            // several times per rendered frame.
            Send("FixedUpdate");
            Physics.Step(deltaTime);
            Send("Update");
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                behaviour.RunDue();
            Send("LateUpdate");
            if (Input.GetButtonDown("Submit"))
                Button.Submit();
            objects.RemoveAll(destroyed.Contains);
            destroyed.Clear();
            if (pendingScene is int index)
                Load(index);
            Input.EndFrame();
        }

        private static void Send(string message)
        {
            foreach (MonoBehaviour behaviour in Active<MonoBehaviour>())
                if (behaviour.started && behaviour.gameObject.active)
                    behaviour.Send(message);
        }

        internal static List<T> Active<T>() =>
            objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToList();

        internal static bool Due(float time) => time <= Time.time + 0.001f;

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
                messages[(type, name)] = method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            return method;
        }

        /// <summary>A prefab: an object kept out of the scene, to be copied with Instantiate.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Space, LeftControl, Return, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();

        /// <summary>The host holds or releases a key; a key that goes down counts as pressed in the next frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (!down)
                held.Remove(key);
            else if (held.Add(key))
                pressed.Add(key);
        }

        /// <summary>
        /// An undefined button name gives no keys, so GetButton and GetButtonDown return false;
        /// Unity throws an ArgumentException for an input name that is not set up.
        /// </summary>
        private static KeyCode[] Keys(string button) => button switch
        {
            "Jump" => new[] { KeyCode.Space },
            "Fire1" => new[] { KeyCode.LeftControl },
            "Submit" => new[] { KeyCode.Space, KeyCode.Return },
            _ => new KeyCode[0],
        };

        public static bool GetButton(string buttonName) => Keys(buttonName).Any(held.Contains);
        public static bool GetButtonDown(string buttonName) => Keys(buttonName).Any(pressed.Contains);

        /// <summary>
        /// Axes jump straight to -1, 0 or 1, whereas Unity's keyboard axes ramp toward the value
        /// through sensitivity and gravity. An unknown axis name gives 0 here, where Unity throws.
        /// </summary>
        public static float GetAxis(string axisName) => axisName switch
        {
            "Vertical" => Value(KeyCode.UpArrow) - Value(KeyCode.DownArrow),
            "Horizontal" => Value(KeyCode.RightArrow) - Value(KeyCode.LeftArrow),
            _ => 0f,
        };

        private static float Value(KeyCode key) => held.Contains(key) ? 1f : 0f;

        internal static void EndFrame() => pressed.Clear();
    }

    public static class Application
    {
        public static void Quit() => Engine.HasQuit = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingScene = sceneBuildIndex;
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}
