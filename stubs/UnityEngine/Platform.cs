// A plain stand-in for the Unity engine: the screen, camera, platform and saved preferences, set by
// the host. There is no browser: OpenURL prints the address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width = 640, height = 960;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

    public static class Application
    {
        public static RuntimePlatform platform;

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        /// <summary>The scene is swapped in at the end of the frame.</summary>
        public static void LoadLevel(int index) => Engine.levelToLoad = index;
    }

    public class Camera : Component
    {
        public float orthographicSize;

        public static Camera mainCamera => Object.FindObjectOfType<Camera>();
    }

    /// <summary>Kept in a key=value text file whose path the host sets, so they survive a restart.</summary>
    public static class PlayerPrefs
    {
        static string path;
        static Dictionary<string, int> values = new Dictionary<string, int>();

        public static void Open(string file)
        {
            path = file;
            values = File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }
}
