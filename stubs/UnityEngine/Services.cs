// Plain stand-in for the Unity engine (not Unity's code): PlayerPrefs (in memory), Application, Debug,
// WWW, JsonUtility and SceneManager.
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
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public static class Application
    {
        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

        public static void OpenURL(string url)
        {
            Console.WriteLine("[Application.OpenURL] " + url);
        }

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
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task<string> request;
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
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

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
