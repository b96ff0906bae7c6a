// A plain stand-in for the Unity engine (see README.md): animation, sound, camera, UI text, saved
// preferences and scene loading. Nothing is drawn or heard; each keeps the state the scripts set.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>For the host: the clip's events, each a method sent to this object's scripts a set
        /// time after the clip starts.</summary>
        public List<(float time, string method)> clipEvents = new List<(float, string)>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float clipTime;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        void Update()
        {
            float before = clipTime;
            clipTime += Time.deltaTime;
            foreach (var clipEvent in clipEvents.Where(e => e.time > before && e.time <= clipTime))
            {
                gameObject.SendMessage(clipEvent.method);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public int sortingOrder;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        bool paused;

        public void Play() { isPlaying = true; paused = false; }
        public void Stop() { isPlaying = false; paused = false; }
        public void Pause() { paused = isPlaying; isPlaying = false; }
        public void UnPause() { isPlaying |= paused; paused = false; }
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public static class Application
    {
        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("open " + url);
    }

    /// <summary>Kept in a small file, so a save survives a restart of the program.</summary>
    public static class PlayerPrefs
    {
        static string file = "PlayerPrefs.txt";
        static Dictionary<string, object> prefs;

        /// <summary>Where the file is kept; setting it reads the prefs from there.</summary>
        public static string path
        {
            get => file;
            set { file = value; prefs = null; }
        }

        static Dictionary<string, object> Prefs => prefs ?? (prefs = Load());

        static Dictionary<string, object> Load()
        {
            var loaded = new Dictionary<string, object>();
            foreach (string[] f in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Split('\t')) : new string[0][])
            {
                loaded[f[0]] = f[1] == "i" ? int.Parse(f[2], CultureInfo.InvariantCulture) : (object)float.Parse(f[2], CultureInfo.InvariantCulture);
            }
            return loaded;
        }

        internal static void Reload() => prefs = null;

        public static float GetFloat(string key) => Prefs.TryGetValue(key, out object value) && value is float f ? f : 0f;
        public static int GetInt(string key) => Prefs.TryGetValue(key, out object value) && value is int i ? i : 0;
        public static void SetFloat(string key, float value) => Prefs[key] = value;
        public static void SetInt(string key, int value) => Prefs[key] = value;

        public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : "f") + "\t" + string.Format(CultureInfo.InvariantCulture, "{0:R}", p.Value)));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>At the end of the frame every object not kept by DontDestroyOnLoad goes, then the
        /// host builds the named scene.</summary>
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;

        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene };
    }
}
