// Stand-in for the Unity engine, so that the scripts build and run without it: input, frame
// time, the console and the small maths the scripts call.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The keys the scripts read.
    /// </summary>
    public enum KeyCode
    {
        B,
        M,
        N,
        UpArrow,
        DownArrow
    }

    /// <summary>
    /// The keys that went down in this frame, as set by the host.
    /// </summary>
    public static class Input
    {
        private static HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static bool anyKeyDown => _keysDown.Count > 0;

        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

        public static void SetKeysDown(params KeyCode[] keys)
        {
            _keysDown = new HashSet<KeyCode>(keys);
        }
    }

    /// <summary>
    /// The length of this frame in seconds, set by the host.
    /// </summary>
    public static class Time
    {
        public static float deltaTime;
    }

    /// <summary>
    /// The console.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogWarning(object message) => Console.WriteLine($"Warning: {message}");

        public static void LogError(object message) => Console.WriteLine($"Error: {message}");
    }

    /// <summary>
    /// Integer maths.
    /// </summary>
    public static class Mathf
    {
        public static int Clamp(int value, int min, int max) => Math.Clamp(value, min, max);
    }

    /// <summary>
    /// Random integers; the maximum is excluded.
    /// </summary>
    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        public static int Range(int min, int max) => Generator.Next(min, max);
    }
}
