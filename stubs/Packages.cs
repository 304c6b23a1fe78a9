// A stand-in for the Unity packages the scripts use, written from their callers in src/: the UI slider,
// the Input System's InputValue, SceneManager, and TextMesh Pro's text and dropdown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour
    {
        float current;
        public float maxValue = 1;
        public float value { get => current; set => current = Math.Clamp(value, 0, maxValue); }
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>What an action sends: a Vector2 for Move, a pressed state for a button.</summary>
    public class InputValue
    {
        readonly object value;
        public InputValue(object value) => this.value = value;
        public T Get<T>() => (T)value;
        public bool isPressed => value is true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

        /// <summary>The host's part: the code that builds the named scene.</summary>
        public static void Register(string sceneName, Action build) => builders[sceneName] = build;

        public static bool CanLoad(string sceneName) => builders.ContainsKey(sceneName);

        public static void LoadScene(string sceneName)
        {
            Engine.Clear();
            builders[sceneName]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public int value;
    }
}
