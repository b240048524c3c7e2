// Stand-in for the Unity engine (not the engine itself): GUI buttons and keys that the host presses,
// quitting, the screen's resolution, the frame's time, PlayerPrefs kept in a file, random numbers
// and the log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A button's place on the screen; the host presses buttons by their text.</summary>
    public struct Rect
    {
        public Rect(float x, float y, float width, float height)
        {
        }
    }

    public class GUIStyle
    {
        public int fontSize;
    }

    public class GUISkin
    {
        public GUIStyle button = new GUIStyle();
    }

    public static class GUI
    {
        public static GUISkin skin = new GUISkin();
        /// <summary>The text of the button that the host presses in this frame, or null.</summary>
        public static string pressed;

        public static bool Button(Rect position, string text) => text == pressed;
    }

    public enum KeyCode
    {
        Escape,
        AndroidBack
    }

    public static class Input
    {
        /// <summary>The key that the host presses in this frame, or null.</summary>
        public static KeyCode? pressed;

        public static bool GetKeyDown(KeyCode key) => key == pressed;
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; private set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }
    }

    public static class Time
    {
        /// <summary>The seconds of this frame, set by the host.</summary>
        public static float deltaTime;
    }

    public static class PlayerPrefs
    {
        /// <summary>The file that keeps the values, chosen by the host.</summary>
        public static string path = "PlayerPrefs.txt";

        static Dictionary<string, int> Read() => File.Exists(path)
            ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Read().TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            var values = Read();
            values[key] = value;
            File.WriteAllLines(path, values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
