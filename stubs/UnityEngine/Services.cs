// Stand-in for Unity's services and platform: PlayerPrefs (a file), JsonUtility, WWW (a real HTTP
// GET), Camera, SpriteRenderer, Sprite, Rigidbody, and the Android bridge (a device stand-in that
// keeps the calls made on it and prints what reaches the activity).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>Kept in the file that PLAYERPREFS_FILE names, written on Save.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> values;

        private static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ??
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tanks-online", "playerprefs.json");

        internal static void Reload() => values = null;

        private static Dictionary<string, JsonElement> Values => values ??= File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
            : new Dictionary<string, JsonElement>();

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void SetString(string key, string value) => Values[key] = JsonSerializer.SerializeToElement(value);
        public static void SetInt(string key, int value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static string GetString(string key, string defaultValue = "") =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;

        public static int GetInt(string key, int defaultValue = 0) =>
            Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : defaultValue;

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// With these options, public properties are read too and private SerializeField fields are
        /// skipped. Unity's JsonUtility does the opposite on both counts.
        /// </summary>
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>Public fields by their exact names; missing ones keep their initializers. A body that isn't
        /// JSON throws ArgumentException, as Unity's does.</summary>
        public static T FromJson<T>(string json)
        {
            try
            {
                return JsonSerializer.Deserialize<T>(json, options);
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message);
            }
        }
    }

    /// <summary>A real HTTP GET; the request honours http_proxy.</summary>
    public class WWW
    {
        private readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
        private string body;
        private string failure;
        private bool answered;

        public WWW(string url)
        {
            // Requests here fail after ten seconds, with the exception message as error; Unity's
            // WWW sets no such timeout.
            var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            request = client.GetAsync(url);
        }

        public string text { get { WaitForAnswer(); return body; } }

        /// <summary>Null on success; what failed otherwise.</summary>
        public string error { get { WaitForAnswer(); return failure; } }

        internal void WaitForAnswer()
        {
            if (answered)
            {
                return;
            }
            answered = true;
            try
            {
                var response = request.GetAwaiter().GetResult();
                body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                if (!response.IsSuccessStatusCode)
                {
                    failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
                body = string.Empty;
            }
        }
    }

    /// <summary>Orthographic, looking down z.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");

        /// <summary>
        /// Camera rotation and projection mode are ignored here; Unity uses the full camera
        /// transform and projection. Example: a camera at the origin with size 5 on a 1920x1080
        /// screen gives height 10 and width 17.78, so (8.89, 0) maps to viewport x 1.0.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            var c = transform.position;
            var height = 2 * orthographicSize;
            var width = height * Screen.width / Screen.height;
            return new Vector3((p.x - c.x) / width + 0.5f, (p.y - c.y) / height + 0.5f, p.z - c.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v) => new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);

        public Vector3 WorldToScreenPoint(Vector3 p) => ViewportToScreenPoint(WorldToViewportPoint(p));
    }

    /// <summary>A blank placeholder with a name.</summary>
    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
    }

    /// <summary>
    /// These fields are never integrated in this stub, so the transform does not move, unlike
    /// Unity's 3D physics.
    /// </summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    /// <summary>A Java object on the device: keeps the calls made on it.</summary>
    public class AndroidJavaObject
    {
        public readonly string ClassName;
        public readonly List<(string Method, object[] Args)> Calls = new List<(string, object[])>();

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
        }

        public void Call(string method, params object[] args)
        {
            Calls.Add((method, args));
            if (method == "startActivity")
            {
                Engine.Print("Android: startActivity " + Describe(args[0]));
            }
        }

        public T Call<T>(string method, params object[] args)
        {
            Calls.Add((method, args));
            // This stub returns the object itself, so any T other than AndroidJavaObject throws
            // InvalidCastException; Unity returns the Java method's actual result.
            return (T)(object)this;
        }

        public void CallStatic(string method, params object[] args)
        {
            Calls.Add((method, args));
            Engine.Print("Android: " + ClassName + "." + method + "()");
        }

        /// <summary>A static call that makes an object, such as Intent.createChooser.</summary>
        public T CallStatic<T>(string method, params object[] args)
        {
            Calls.Add((method, args));
            var result = new AndroidJavaObject(ClassName);
            result.Calls.Add((method, args));
            return (T)(object)result;
        }

        /// <summary>A field's value is its name; an object field is a new object of that name.</summary>
        public T GetStatic<T>(string field)
        {
            Calls.Add(("get " + field, new object[0]));
            return typeof(T) == typeof(string) ? (T)(object)field : (T)(object)new AndroidJavaObject(ClassName + "." + field);
        }

        private static string Describe(object arg) => arg is AndroidJavaObject o
            ? o.ClassName + " {" + string.Join(", ", o.Calls.Where(c => !c.Method.StartsWith("get ")).Select(c => c.Method + "(" + string.Join(", ", c.Args.Select(Describe)) + ")")) + "}"
            : "\"" + arg + "\"";
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
