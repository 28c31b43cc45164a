// Plain stand-in for the Unity engine (not Unity's code): PlayerPrefs (kept in PlayerPrefs.json beside
// the program), Application, Debug, WWW, JsonUtility and SceneManager.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string file = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, object> loaded;

        // Read from the file at first use.
        static Dictionary<string, object> values
        {
            get
            {
                if (loaded == null)
                {
                    loaded = new Dictionary<string, object>();
                    if (File.Exists(file))
                    {
                        foreach (var p in JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)))
                            loaded[p.Key] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                    }
                }
                return loaded;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        /// <summary>
        /// Each set is written to the file at once. Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Write();
        }

        static void Write()
        {
            File.WriteAllText(file, JsonSerializer.Serialize(loaded));
        }
    }

    public static class Application
    {
        // The machine's language setting (LC_ALL, else LANG): zh Chinese, ja Japanese, else English.
        public static SystemLanguage systemLanguage { get; set; } = Language(Environment.GetEnvironmentVariable("LC_ALL"), Environment.GetEnvironmentVariable("LANG"));

        static SystemLanguage Language(string all, string lang)
        {
            string setting = string.IsNullOrEmpty(all) ? lang ?? string.Empty : all;
            if (setting.StartsWith("zh"))
                return SystemLanguage.Chinese;
            return setting.StartsWith("ja") ? SystemLanguage.Japanese : SystemLanguage.English;
        }

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// Only prints the address. Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application.OpenURL] " + url);
        }

        /// <summary>
        /// Only prints, so the program keeps running, unlike Unity, which ends the player.
        /// </summary>
        public static void Quit()
        {
            Console.WriteLine("[Application.Quit]");
        }
    }

    // The engine's log, kept apart from what the start prints.
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    // A path or file:// is read from disk, http:// is fetched.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        Task<string> request;
        string textValue = string.Empty;
        string errorValue;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                request = client.GetStringAsync(url);
                return;
            }
            try
            {
                textValue = File.ReadAllText(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
            }
            catch (Exception e)
            {
                errorValue = e.Message;
            }
        }

        public bool isDone { get { return request == null || request.IsCompleted; } }

        public string text { get { return request != null && request.IsCompletedSuccessfully ? request.Result : textValue; } }

        public string error
        {
            get
            {
                if (request != null && request.IsFaulted)
                    return request.Exception.GetBaseException().Message;
                return errorValue;
            }
        }

        // Drops the request and the text it read.
        public void Dispose()
        {
            request = null;
            textValue = string.Empty;
        }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        /// <summary>
        /// System.Text.Json also writes public properties and skips private [SerializeField]
        /// fields. Unity's JsonUtility writes serialised fields only.
        /// </summary>
        public static string ToJson(object obj)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), options);
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    // Scenes are not written: loading one only clears what DontDestroyOnLoad did not keep.
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("[SceneManager.LoadScene] " + sceneName);
            foreach (var go in Scene.objects.ToArray())
            {
                if (!go.destroyed && go.transform.parent == null && !go.keep)
                    Object.Destroy(go);
            }
        }
    }
}
