// Stand-in for the rest of the Unity engine the game touches: input, camera, screen, time, the
// application, saved preferences, resources, logging, scenes, audio, art, the script attributes, events
// and the editor's wiring of their persistent listeners.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        /// <summary>The touches of this frame; set by the host.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public float aspect => (float)Screen.width / Screen.height;
        public static Camera main => Object.FindObjectOfType<Camera>();
    }

    public static class Screen
    {
        public static int width => 1280;
        public static int height => 720;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    public enum SystemLanguage { English, German, French, Spanish, Italian, Russian, Portuguese, Unknown }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static readonly string[] codes = { "en", "de", "fr", "es", "it", "ru", "pt" };

        public static bool isEditor => false;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>The language of the LANG environment variable, such as de_DE.UTF-8.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                var lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                var i = Array.IndexOf(codes, lang.Length >= 2 ? lang.Substring(0, 2) : lang);
                return i < 0 ? SystemLanguage.Unknown : (SystemLanguage)i;
            }
        }

        public static void OpenURL(string url) => Host.OpenURL(url);
        public static void Quit() => Host.Quit();
    }

    public class WWW
    {
        public static string EscapeURL(string s) => System.Net.WebUtility.UrlEncode(s);
    }

    /// <summary>Kept in PlayerPrefs.json in the working directory.</summary>
    public static class PlayerPrefs
    {
        const string File = "PlayerPrefs.json";
        static Dictionary<string, object> prefs;

        static Dictionary<string, object> Prefs => prefs ??= System.IO.File.Exists(File)
            ? JsonConvert.DeserializeObject<Dictionary<string, object>>(System.IO.File.ReadAllText(File))
            : new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) ? Convert.ToInt32(v) : defaultValue;
        public static void SetInt(string key, int value) => Prefs[key] = value;
        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) ? Convert.ToString(v) : defaultValue;
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteAll() => prefs = new Dictionary<string, object>();
        public static void Save() => System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Prefs));
    }

    /// <summary>
    /// Loads Resources/&lt;path&gt;.json beside the program into the asked type ("$type" names a
    /// subclass), or as a TextAsset its text; art with no such file gets a blank placeholder of that name.
    /// </summary>
    public static class Resources
    {
        internal static readonly Dictionary<(string, Type), object> cache = new Dictionary<(string, Type), object>();
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.Auto };

        public static T Load<T>(string path) where T : Object
        {
            if (cache.TryGetValue((path, typeof(T)), out var cached))
                return (T)cached;
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            T asset = null;
            if (typeof(T) == typeof(TextAsset))
                asset = (T)(Object)new TextAsset(System.IO.File.ReadAllText(file));
            else if (System.IO.File.Exists(file))
                asset = JsonConvert.DeserializeObject<T>(System.IO.File.ReadAllText(file), settings);
            else if (!typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                asset = Activator.CreateInstance<T>();
            if (asset != null)
                asset.name ??= Path.GetFileName(path);
            cache[(path, typeof(T))] = asset;
            return asset;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays a clip by printing its name, unless muted.</summary>
    public class AudioSource : Behaviour
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip)
        {
            if (!mute && clip != null)
                Debug.Log("Sound: " + clip.name);
        }

        public void Stop()
        {
        }
    }

    public class Sprite : Object
    {
    }

    /// <summary>A text file among the resources.</summary>
    public class TextAsset : Object
    {
        public TextAsset(string text) => this.text = text;

        public string text { get; }
    }

    /// <summary>Hands on to Newtonsoft.</summary>
    public static class JsonUtility
    {
        public static void FromJsonOverwrite(string json, object objectToOverwrite) => JsonConvert.PopulateObject(json, objectToOverwrite);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    /// <summary>
    /// Records the triggers set and the bools' values. A trigger whose state has a clip plays it:
    /// when the clip ends, a second later, its animation events are called by name on the
    /// GameObject, unless the Animator was disabled meanwhile.
    /// </summary>
    public class Animator : Behaviour
    {
        const float ClipLength = 1f;
        public readonly List<string> Triggers = new List<string>();
        public readonly Dictionary<string, bool> Bools = new Dictionary<string, bool>();
        /// <summary>The animation events of the clip each trigger's state plays; set by the host.</summary>
        public readonly Dictionary<string, string[]> Clips = new Dictionary<string, string[]>();
        string[] playing;

        public void SetTrigger(string name)
        {
            Triggers.Add(name);
            if (Clips.TryGetValue(name, out playing))
                Host.invokes.Add((this, nameof(ClipEnd), Time.time + ClipLength));
        }

        public void SetBool(string name, bool value) => Bools[name] = value;

        void ClipEnd()
        {
            var events = playing;
            playing = null;
            if (events != null && isActiveAndEnabled)
                foreach (var e in events)
                    foreach (var b in gameObject.GetComponents<MonoBehaviour>())
                        Host.Send(b, e);
        }
    }

    /// <summary>Editor drawing: nothing is drawn in a player.</summary>
    public static class Gizmos
    {
        public static Color color;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
        }
    }

    public class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }
    public class MultilineAttribute : Attribute { }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
        public string fileName { get; set; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads the scene at the start of the next frame; the host builds it.</summary>
        public static void LoadScene(string sceneName) => Host.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>
    /// Persistent listeners are the Inspector's wiring: a target, its method and an argument,
    /// pointed at the clone's objects when the owner is instantiated. Runtime listeners are code's.
    /// </summary>
    public class UnityEvent
    {
        internal List<(Delegate call, object[] args)> persistent = new List<(Delegate, object[])>();
        event UnityAction listeners = () => { };

        public void AddListener(UnityAction call) => listeners += call;

        public void Invoke()
        {
            foreach (var (call, args) in persistent)
                call.DynamicInvoke(args);
            listeners();
        }

        internal UnityEvent Clone(Dictionary<Object, Object> map)
        {
            var copy = (UnityEvent)MemberwiseClone();
            copy.persistent = persistent.Select(p => (p.call.Target is Object o && map.TryGetValue(o, out var mapped)
                ? Delegate.CreateDelegate(p.call.GetType(), mapped, p.call.Method) : p.call, p.args)).ToList();
            return copy;
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>The editor's wiring of persistent listeners, as the Inspector saves it.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) =>
            unityEvent.persistent.Add((call, new object[0]));

        public static void AddStringPersistentListener(UnityEvent unityEvent, UnityAction<string> call, string argument) =>
            unityEvent.persistent.Add((call, new object[] { argument }));
    }
}
