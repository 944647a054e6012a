// Stand-in for the Unity player loop: the host program calls Frame to run one frame (Start,
// FixedUpdate, Update, Invoke timers and animation clip ends) and builds each scene that SceneManager.LoadScene asks for.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<(Behaviour target, string method, float time)> invokes = new List<(Behaviour, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static string pendingScene;

        /// <summary>Builds the named scene; set by the host.</summary>
        public static Action<string> BuildScene;
        public static event Action<string> UrlOpened = url => { };
        public static event Action QuitRequested = () => { };

        internal static void OpenURL(string url) => UrlOpened(url);
        internal static void Quit() => QuitRequested();

        internal static void Wake(Behaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.destroyed && b.gameObject.activeInHierarchy)
                Send(b, "OnEnable");
        }

        internal static void Send(Behaviour b, string message)
        {
            var type = b.GetType();
            if (!methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(Behaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, message)] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        static bool Live(Behaviour b) => !b.destroyed && b.isActiveAndEnabled;

        public static void Frame(float deltaTime)
        {
            if (pendingScene != null)
            {
                var scene = pendingScene;
                pendingScene = null;
                foreach (var go in GameObject.all.Where(g => g.transform.parent == null && !g.kept).ToList())
                    Object.Destroy(go);
                BuildScene(scene);
            }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            var live = GameObject.Active().SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (var b in live.Where(b => !b.started))
                if (Live(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            // FixedUpdate runs exactly once per frame here, with the frame's deltaTime, unlike
            // Unity, which runs it on a fixed timestep zero or several times per frame.
            foreach (var message in new[] { "FixedUpdate", "Update" })
                foreach (var b in live)
                    if (b.started && Live(b))
                        Send(b, message);
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                if (call.target)
                    Send(call.target, call.method);
            }
        }

        /// <summary>Destroys every object and forgets saved and loaded state, as a fresh start.</summary>
        public static void Reset()
        {
            foreach (var go in GameObject.all.Where(g => g.transform.parent == null).ToList())
                Object.Destroy(go);
            invokes.Clear();
            pendingScene = null;
            Time.time = 0f;
            Input.touches = new Touch[0];
            PlayerPrefs.DeleteAll();
            Resources.cache.Clear();
        }
    }
}
