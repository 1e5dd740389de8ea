// Stand-in for the Unity engine: time, resources, player prefs, random numbers, input, the screen and
// application, the log, the camera's orthographic sums, 2D physics parts and WWW downloads.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// Returns the raw deltaTime, whereas Unity smooths it over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float timeScale = 1f;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public class Texture2D : Object
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public int width { get; private set; }
        public int height { get; private set; }
    }

    public class Sprite : Object
    {
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            // Only the texture's name is kept and the rect and pivot are ignored, whereas Unity's
            // sprite uses them.
            return new Sprite { name = texture.name };
        }
    }

    public static class Resources
    {
        /// <summary>A registered asset, else a text file Resources/path.csv or .txt beside the program.</summary>
        public static Object Load(string path)
        {
            Object asset = Engine.Load(path);
            if (asset != null) return asset;
            foreach (string ext in new[] { ".csv", ".txt" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset { name = path, text = File.ReadAllText(file) };
            }
            return null;
        }

        public static Object[] LoadAll(string path) { return Engine.LoadAll(path).ToArray(); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return Engine.LoadAll(path).FindAll(o => o is T).ConvertAll(o => (T)o).ToArray();
        }
    }

    /// <summary>Kept in a plain text file, one "key=value" a line, whose path the host sets.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string file;

        public static void Open(string path)
        {
            file = path;
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (string line in File.ReadAllLines(path))
            {
                int cut = line.IndexOf('=');
                if (cut > 0) values[line.Substring(0, cut)] = line.Substring(cut + 1);
            }
        }

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static void Save()
        {
            if (file == null) return;
            StringBuilder text = new StringBuilder();
            foreach (KeyValuePair<string, string> pair in values) text.Append(pair.Key).Append('=').Append(pair.Value).Append('\n');
            File.WriteAllText(file, text.ToString());
        }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// The result is always below max; Unity's float Range and value can return max itself.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
        public static float value { get { return (float)rng.NextDouble(); } }
    }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        /// <summary>
        /// Only logs the URL, whereas Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
        public static void Quit()
        {
            // Only logs and sets a flag, whereas Unity's Quit ends the player.
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.log(message == null ? "Null" : message.ToString()); }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                GameObject g = Engine.ActiveObjects().Find(o => o.tag == "MainCamera" && o.GetComponent<Camera>() != null);
                return g == null ? null : g.GetComponent<Camera>();
            }
        }

        float PixelWidth { get { return rect.width * Screen.width; } }
        float PixelHeight { get { return rect.height * Screen.height; } }
        float HalfWidth { get { return orthographicSize * PixelWidth / PixelHeight; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + ((p.x - rect.x * Screen.width) / PixelWidth * 2f - 1f) * HalfWidth,
                c.y + ((p.y - rect.y * Screen.height) / PixelHeight * 2f - 1f) * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            return new Vector3(((w.x - c.x) / HalfWidth + 1f) / 2f * PixelWidth + rect.x * Screen.width,
                ((w.y - c.y) / orthographicSize + 1f) / 2f * PixelHeight + rect.y * Screen.height, w.z - c.z);
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
    }

    /// <summary>A circle of the given radius.</summary>
    public class Collider2D : Behaviour
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public static class LayerMask
    {
        public static int NameToLayer(string layerName) { return Engine.layers.IndexOf(layerName); }
    }

    public static class Physics2D
    {
        public static void IgnoreLayerCollision(int layer1, int layer2)
        {
            Engine.ignoredLayers.Add(new KeyValuePair<int, int>(Math.Min(layer1, layer2), Math.Max(layer1, layer2)));
        }

        internal static bool Ignored(int a, int b)
        {
            return Engine.ignoredLayers.Contains(new KeyValuePair<int, int>(Math.Min(a, b), Math.Max(a, b)));
        }
    }

    /// <summary>A real HTTP GET (the http_proxy setting applies), done when it is made.</summary>
    public class WWW
    {
        readonly byte[] bytes = new byte[0];
        readonly string url;
        public string text { get; private set; }
        public string error { get; private set; }

        /// <summary>
        /// The download blocks the constructor until it ends or times out after 10 seconds, whereas
        /// Unity's WWW returns at once and fills in text and error later.
        /// </summary>
        public WWW(string url)
        {
            this.url = url;
            text = "";
            try
            {
                using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = client.GetAsync(url).Result;
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                    text = Encoding.UTF8.GetString(bytes);
                    if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        /// <summary>A texture of the PNG's size, read from its header, named after the file.</summary>
        public Texture2D texture
        {
            get
            {
                // Only the size is read and no pixels are decoded, unlike Unity, which loads the
                // image data.
                if (bytes.Length < 24 || bytes[1] != 'P' || bytes[2] != 'N' || bytes[3] != 'G') return new Texture2D(8, 8);
                int width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                int height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
                return new Texture2D(width, height) { name = url.Substring(url.LastIndexOf('/') + 1) };
            }
        }
    }
}
