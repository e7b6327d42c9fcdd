// Stand-in for Unity's UI and scene loading: only the members that the game's scripts and the start call.
using System;

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    // Clamps its value to minValue..maxValue on every set, as Unity's Slider does.
    public class Slider : MonoBehaviour
    {
        public float minValue;
        public float maxValue = 1;
        float current;

        public float value
        {
            get { return current; }
            set { current = Math.Max(minValue, Math.Min(maxValue, value)); }
        }
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static void LoadScene(string sceneName)
        {
            active.name = sceneName;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }
    }
}
