// A stand-in for Unity's UI and scene loading, not Unity itself: only what the game's scripts call.
using System;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        // Set by the host: builds the named scene's objects
        public static Action<string> builder;
        static Scene active;
        static string next;

        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName) => next = sceneName;

        // The scene asked for takes the old one's place
        public static void Load()
        {
            if (next == null) return;
            GameObject.scene.Clear();
            Engine.routines.Clear();
            active.name = next;
            next = null;
            builder(active.name);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Color color;
    }

    public class Toggle : MonoBehaviour
    {
        /// <summary>
        /// Setting isOn raises no onValueChanged here, unlike Unity's Toggle.
        /// </summary>
        public bool isOn;
    }
}
