// Engine stand-in (not Unity): logging, maths, random numbers, time, application and device
// facts, quality settings, scenes and assets, with only the members the project's scripts call.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message, Object context = null) => System.Console.WriteLine(message);
        public static void LogError(object message, Object context = null) => System.Console.Error.WriteLine("Error: " + message);
    }

    public static class Mathf
    {
        public static int Min(int a, int b) => a < b ? a : b;
        public static int Max(int a, int b) => a > b ? a : b;
        public static int Clamp(int value, int min, int max) => value < min ? min : value > max ? max : value;
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
        // Halves round to the even number, as Unity's RoundToInt does.
        public static int RoundToInt(float f) => (int)System.Math.Round(f);
    }

    public static class Random
    {
        static System.Random rng = new System.Random();

        public static void InitState(int seed) => rng = new System.Random(seed);

        // The int form leaves out max; with max not above min it gives min.
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;

        // The float form can give max itself.
        public static float Range(float min, float max) => min + (max - min) * (float)(rng.Next() / (double)(int.MaxValue - 1));
    }

    public static class Time
    {
        public static float deltaTime { get; set; } = 1f / 60f;
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// The folder for saved data: UNITY_PERSISTENT_DATA_PATH when set (tests point it at a
        /// temporary folder), else a folder beside the program.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                var path = System.Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(System.AppContext.BaseDirectory, "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Stand-in only: the last address OpenURL was asked to open.</summary>
        public static string lastOpenedURL { get; private set; }

        // No desktop here: the address is logged and kept.
        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL " + url);
        }
    }

    public static class SystemInfo
    {
        public static string graphicsDeviceVendor { get; set; } = "Stand-in";
    }

    public enum AnisotropicFiltering { Disable, Enable, ForceEnable }

    public static class QualitySettings
    {
        static int level = 2;
        public static bool softVegetation { get; set; }
        public static bool softParticles { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static int vSyncCount { get; set; } = 1;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges = true) => level = index;
        public static int GetQualityLevel() => level;
    }

    public class Sprite : Object
    {
        internal Sprite() { }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    /// <summary>
    /// There are no scene files here: the host registers each scene as the code that lays it out
    /// (RegisterScene, stand-in only). Loading destroys the objects not kept by DontDestroyOnLoad
    /// and lays the scene out again.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, System.Action> layouts = new Dictionary<string, System.Action>();
        static Scene active;

        public static void RegisterScene(string name, System.Action layout) => layouts[name] = layout;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName)
        {
            foreach (var go in Engine.objects.ToArray())
            {
                if (go.transform.parent == null && !go.keepOnLoad) Object.Destroy(go);
            }
            active = new Scene { name = sceneName };
            layouts[sceneName]();
        }
    }
}
