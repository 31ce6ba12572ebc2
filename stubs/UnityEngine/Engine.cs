// Stand-in for the Unity engine (UnityEngine): logging, simulated time, the application and device
// state, math and random helpers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed at false unless a test sets it, whereas Unity gives true in the editor and in
        /// development builds.
        /// </summary>
        public static bool isDebugBuild = false;

        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine(message);
        }
    }

    /// <summary>Simulated: each frame adds EngineHost.FrameStep.</summary>
    public static class Time
    {
        /// <summary>
        /// Reads the same simulated clock as time, not wall-clock time as in Unity.
        /// </summary>
        public static float realtimeSinceStartup
        {
            get { return EngineHost.time; }
        }

        public static float time
        {
            get { return EngineHost.time; }
        }

        public static float deltaTime
        {
            get { return EngineHost.FrameStep; }
        }

        public static int frameCount
        {
            get { return EngineHost.frameCount; }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor, WindowsEditor, IPhonePlayer, Android
    }

    public enum NetworkReachability
    {
        NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork
    }

    /// <summary>Device and run state; tests and the host set it, EngineHost.End puts it back.</summary>
    public static class Application
    {
        public static RuntimePlatform platform;
        public static NetworkReachability internetReachability;
        public static readonly List<string> OpenedURLs = new List<string>();
        public static bool HasQuit;

        static Application()
        {
            Reset();
        }

        internal static void Reset()
        {
            platform = RuntimePlatform.Android;
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            OpenedURLs.Clear();
            HasQuit = false;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Opening " + url);
            OpenedURLs.Add(url);
        }

        public static void Quit()
        {
            HasQuit = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fresh value on each run, while Unity's stays the same on one device.
        /// </summary>
        public static string deviceUniqueIdentifier = Guid.NewGuid().ToString("N");
    }

    public static class Mathf
    {
        public static float Abs(float f)
        {
            return Math.Abs(f);
        }

        public static int RoundToInt(float f)
        {
            return (int)Math.Round(f);
        }
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();

        public static float value
        {
            get { return (float)rng.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return rng.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (max - min) * value;
        }
    }
}
