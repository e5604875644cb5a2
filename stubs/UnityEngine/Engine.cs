// Stand-in for the Unity engine's player loop, run by the host (example/ and the tests): scene
// loading, the frame (fixed physics steps, Start, Update, coroutines, LateUpdate, end-of-frame
// destroys), messages by name, and Time, Debug, Application, Screen and Input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private static List<GameObject> gameObjects = new List<GameObject>();
        private static List<Behaviour> behaviours = new List<Behaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<Object> toDestroy = new List<Object>();
        private static readonly HashSet<KeyCode> pressedKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static bool loading;
        private static bool background;
        private static string pendingScene;
        internal static double time;
        internal static double fixedTime;
        internal static int frameCount;

        /// <summary>Every line the engine and the stand-ins printed, for the tests to read.</summary>
        public static readonly List<string> Printed = new List<string>();
        /// <summary>Errors and exceptions logged, which Unity prints and goes on after.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static string SceneName { get; private set; }

        public static void RegisterScene(string name, Action builder) => sceneBuilders[name] = builder;

        /// <summary>A fresh engine, as at the start of a run: no scene, time 0, prefs read again.</summary>
        public static void Reset()
        {
            foreach (var go in gameObjects.ToList())
            {
                go.destroyed = true;
            }
            ClearScene();
            pressedKeys.Clear();
            keysDown.Clear();
            Printed.Clear();
            Errors.Clear();
            pendingScene = null;
            background = false;
            SceneName = null;
            time = fixedTime = 0;
            frameCount = 0;
            Application.targetFrameRate = -1;
            PlayerPrefs.Reload();
        }

        public static void Print(string line)
        {
            Printed.Add(line);
            Console.WriteLine(line);
        }

        internal static void LogError(string line)
        {
            Errors.Add(line);
            Print(line);
        }

        /// <summary>Loads a scene at once, as the engine does with the first one.</summary>
        public static void LoadScene(string name)
        {
            foreach (var go in gameObjects.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            ClearScene();
            SceneName = name;
            loading = true;
            try
            {
                sceneBuilders[name]();
            }
            finally
            {
                loading = false;
            }
            foreach (var receiver in behaviours.OfType<ISerializationCallbackReceiver>().ToList())
            {
                receiver.OnAfterDeserialize();
            }
            foreach (var go in gameObjects.Where(g => g.transform.parent == null).ToList())
            {
                Refresh(go);
            }
        }

        private static void ClearScene()
        {
            gameObjects = new List<GameObject>();
            behaviours = new List<Behaviour>();
            coroutines = new List<Coroutine>();
            toDestroy.Clear();
            Physics2D.Clear();
        }

        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Makes a prefab: an asset that is never awake, updated, found or unloaded.</summary>
        public static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            gameObjects.Remove(go);
            foreach (var c in go.components.OfType<Behaviour>())
            {
                behaviours.Remove(c);
            }
            foreach (var child in go.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        internal static void Register(GameObject go) => gameObjects.Add(go);

        internal static void Added(Component component)
        {
            if (component is Behaviour b && !component.gameObject.isAsset)
            {
                behaviours.Add(b);
                RefreshBehaviour(b);
            }
        }

        internal static IEnumerable<GameObject> SceneObjects() => gameObjects.Where(g => !g.destroyed && g.activeInHierarchy).ToList();

        internal static IEnumerable<Behaviour> SceneBehaviours() => behaviours.Where(b => !b.destroyed).ToList();

        /// <summary>Runs Awake, OnEnable and OnDisable where an object's activity changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (loading || go.isAsset || go.destroyed)
            {
                return;
            }
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                RefreshBehaviour(b);
            }
            foreach (var child in go.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void RefreshBehaviour(Behaviour b)
        {
            var go = b.gameObject;
            if (loading || go.isAsset || b.destroyed)
            {
                return;
            }
            if (go.activeInHierarchy && !b.awakened)
            {
                b.awakened = true;
                Send(b, "Awake");
            }
            var shouldLive = go.activeInHierarchy && b.enabled && !b.destroyed;
            if (shouldLive && !b.live)
            {
                b.live = true;
                b.generation++;
                Send(b, "OnEnable");
            }
            else if (!shouldLive && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!go.activeInHierarchy && b is MonoBehaviour mb)
            {
                StopCoroutines(mb);
            }
        }

        internal static void Destroy(Object obj)
        {
            if (!ReferenceEquals(obj, null))
            {
                toDestroy.Add(obj);
            }
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed || go.isAsset)
            {
                return;
            }
            go.transform.Attach(null);
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var b in go.components.OfType<Behaviour>().ToList())
            {
                DestroyComponent(b);
            }
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
            }
            foreach (var child in go.transform.children.ToList())
            {
                DestroyTree(child.gameObject);
            }
        }

        private static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                if (b.live)
                {
                    b.live = false;
                    Send(b, "OnDisable");
                }
                if (b.awakened)
                {
                    Send(b, "OnDestroy");
                }
                if (b is MonoBehaviour mb)
                {
                    StopCoroutines(mb);
                }
            }
            c.destroyed = true;
        }

        public static void PressKey(KeyCode key) => pressedKeys.Add(key);

        /// <summary>The app going to the background (true) or coming back (false); no frame runs while it is away.</summary>
        public static void Pause(bool paused)
        {
            background = paused;
            foreach (var b in behaviours.ToList())
            {
                if (b is MonoBehaviour && !b.destroyed && b.gameObject.activeInHierarchy)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>Runs whole frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            var end = time + seconds - 1e-6;
            do
            {
                Frame();
            } while (!background && time < end);
        }

        public static void Frame()
        {
            if (background)
            {
                return;
            }
            // Time.deltaTime is always 1/targetFrameRate here, or 1/60 when the rate is -1 or
            // otherwise below 1, so game time grows by the same amount every frame. Unity instead
            // measures the real time since the previous frame. At a rate of 30, each Frame adds
            // about 0.0333 to time.
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            time += Time.deltaTime;
            frameCount++;
            keysDown.Clear();
            keysDown.UnionWith(pressedKeys);
            pressedKeys.Clear();
            foreach (var b in behaviours.ToList())
            {
                if (b.live && !b.started && b is MonoBehaviour)
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Each fixed step advances Physics2D and resumes coroutines waiting on
            // WaitForFixedUpdate. No FixedUpdate message is sent to any script, unlike Unity,
            // which calls FixedUpdate on enabled scripts every step. With the default 0.02 step
            // and 1/60 frames, 50 steps are spread over 60 frames. The first frame (time 0.0167)
            // runs no step. The second frame (time 0.0333) runs the step due at 0.02. The 1e-9
            // allowance absorbs float rounding.
            while (fixedTime + Time.fixedDeltaTime <= time + 1e-9)
            {
                fixedTime += Time.fixedDeltaTime;
                Physics2D.Step(Time.fixedDeltaTime);
                RunCoroutines(y => y is WaitForFixedUpdate);
            }
            Broadcast("Update");
            RunCoroutines(y => y == null || y is WaitForSeconds || y is WWW);
            Broadcast("LateUpdate");
            RunCoroutines(y => y is WaitForEndOfFrame);
            while (toDestroy.Count > 0)
            {
                var batch = toDestroy.ToList();
                toDestroy.Clear();
                foreach (var obj in batch)
                {
                    if (obj is GameObject go)
                    {
                        DestroyNow(go);
                    }
                    else if (obj is Component c && !c.destroyed)
                    {
                        DestroyComponent(c);
                        c.gameObject.components.Remove(c);
                    }
                }
            }
            gameObjects.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.stopped);
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        private static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.live && b.started && !b.destroyed)
                {
                    Send(b, message);
                }
            }
        }

        /// <summary>Calls a message on every MonoBehaviour of the object, private ones too.</summary>
        internal static void Send(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, args);
            }
        }

        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var method = FindMethod(b.GetType(), message);
            if (method == null || method.GetParameters().Length != args.Length)
            {
                return;
            }
            try
            {
                method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                LogError(e.GetType().Name + ": " + e.Message + " (" + b.GetType().Name + "." + message + ")\n" + e.StackTrace);
            }
        }

        private static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines)
            {
                if (c.owner == (object)owner)
                {
                    c.stopped = true;
                }
            }
        }

        private static void Advance(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogError(e.GetType().Name + ": " + e.Message + " (coroutine of " + c.owner.GetType().Name + ")\n" + e.StackTrace);
                more = false;
            }
            if (!more)
            {
                c.stopped = true;
                return;
            }
            c.waitingFor = c.routine.Current;
            c.frame = frameCount;
            if (c.waitingFor is WaitForSeconds w)
            {
                c.resumeAt = time + w.seconds;
            }
        }

        private static void RunCoroutines(Func<object, bool> phase)
        {
            foreach (var c in coroutines.ToList())
            {
                if (c.stopped || !phase(c.waitingFor))
                {
                    continue;
                }
                if (c.waitingFor is WWW www)
                {
                    www.WaitForAnswer();
                }
                else if (c.frame == frameCount && !(c.waitingFor is WaitForEndOfFrame) || c.waitingFor is WaitForSeconds && time < c.resumeAt - 1e-6)
                {
                    continue;
                }
                Advance(c);
            }
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;
        internal double resumeAt;
        internal int frame;
        internal bool stopped;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public static class Time
    {
        public static float time => (float)Engine.time;
        public static float deltaTime { get; internal set; } = 1f / 60;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount => Engine.frameCount;
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(Convert.ToString(message));
        public static void LogWarning(object message) => Engine.Print("Warning: " + message);
        public static void LogError(object message) => Engine.LogError("Error: " + message);
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only Escape is defined here; Unity's KeyCode has a member for every key and button.
        /// </summary>
        Escape
    }

    public static class Input
    {
        /// <summary>True in the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Always 1280 by 720, whereas Unity reports the real window or screen size in pixels.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
        Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
        Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
        Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hindi
    }

    public static class Application
    {
        private static readonly Dictionary<string, SystemLanguage> languages = (
            "af Afrikaans ar Arabic eu Basque be Belarusian bg Bulgarian ca Catalan cs Czech da Danish nl Dutch " +
            "en English et Estonian fo Faroese fi Finnish fr French de German el Greek he Hebrew hu Hungarian " +
            "is Icelandic id Indonesian it Italian ja Japanese ko Korean lv Latvian lt Lithuanian nb Norwegian " +
            "nn Norwegian no Norwegian pl Polish pt Portuguese ro Romanian ru Russian sr SerboCroatian hr SerboCroatian " +
            "sk Slovak sl Slovenian es Spanish sv Swedish th Thai tr Turkish uk Ukrainian vi Vietnamese " +
            "zh_CN ChineseSimplified zh_TW ChineseTraditional zh Chinese hi Hindi")
            .Split(' ').Select((s, i) => (s, i)).GroupBy(p => p.i / 2)
            .ToDictionary(g => g.First().s, g => Enum.Parse<SystemLanguage>(g.Last().s));

        public static int targetFrameRate { get; set; } = -1;
        public static string bundleIdentifier { get; set; } = string.Empty;

        /// <summary>From the machine's LANG, such as ru_RU.UTF-8.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                // Unity asks the operating system for its language; this stub reads LANG instead.
                // ru_RU.UTF-8 becomes ru_RU, which has no exact key, so it falls back to ru and
                // gives Russian. zh_TW matches exactly and gives ChineseTraditional. A LANG of C
                // gives Unknown.
                var lang = (Environment.GetEnvironmentVariable("LANG") ?? string.Empty).Split('.')[0];
                if (languages.TryGetValue(lang, out var exact))
                {
                    return exact;
                }
                return languages.TryGetValue(lang.Split('_')[0], out var language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Only prints the address, where Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Print("OpenURL: " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
    }
}
