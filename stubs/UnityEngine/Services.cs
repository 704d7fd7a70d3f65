// Stand-in for the Unity engine (UnityEngine): its services (PlayerPrefs in memory, Resources from
// files beside the program, scene loading, Application, Screen, Input, Analytics). Plain: what a
// device would show is printed, and the host sets what a device would read. See README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum KeyCode
    {
        None
    }

    public enum RuntimePlatform
    {
        OSXPlayer,
        IPhonePlayer,
        LinuxPlayer,
        tvOS
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static bool HasKey(string key) => ints.ContainsKey(key);

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;

        public static void Save()
        {
        }

        public static void DeleteAll() => ints.Clear();
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>
        /// Resources/PATH.json beside the program as a TextAsset, or a blank GameObject for a
        /// placeholder Resources/PATH.prefab, outside the scene; the same object again for the same
        /// path; null when neither file is there.
        /// </summary>
        public static Object Load(string path)
        {
            if (cache.TryGetValue(path, out Object loaded))
                return loaded;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (File.Exists(file + ".json"))
                loaded = new TextAsset(File.ReadAllText(file + ".json")) { name = path };
            else if (File.Exists(file + ".prefab"))
            {
                var prefab = new GameObject(path);
                GameObject.scene.Remove(prefab);
                loaded = prefab;
            }
            return cache[path] = loaded;
        }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public static class Screen
    {
        public static int width { get; set; } = 1024;

        public static int height { get; set; } = 768;
    }

    public static class Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0f;

        /// <summary>
        /// The host's part: what the device reports for that axis.
        /// </summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public enum LoadSceneMode
    {
        Single
    }

    public static class SceneManager
    {
        internal static string active = "";

        /// <summary>
        /// Raised once the old scene's objects are gone: the host builds the new scene's objects
        /// here, and they wake once it returns.
        /// </summary>
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        public static void LoadScene(string sceneName)
        {
            foreach (GameObject g in GameObject.scene.ToList())
                if (!g.destroyed && !g.Kept)
                    Object.Destroy(g);
            active = sceneName;
            Engine.loading = true;
            try
            {
                sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
            }
            finally
            {
                Engine.loading = false;
            }
            Engine.Wake();
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData) =>
            Console.WriteLine("Analytics " + customEventName + ": " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value)));
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Only so that the namespace the scripts import exists.
    /// </summary>
    public interface ISocialPlatform
    {
    }
}
