// Stand-in for the Unity engine: plain values, time, input, logging, and blank assets.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0f)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    /// <summary>
    /// Only six keys exist here, unlike Unity's full KeyCode list, so Player's Enum.Parse throws
    /// for any other key name.
    /// </summary>
    public enum KeyCode { A, B, UpArrow, DownArrow, LeftArrow, RightArrow }

    public static class Time
    {
        internal static double elapsed;

        public static float deltaTime { get; internal set; }
    }

    /// <summary>
    /// A key counts as down only during the frame that follows its press.
    /// </summary>
    public static class Input
    {
        private static readonly List<KeyCode> pressed = new List<KeyCode>();
        private static readonly List<KeyCode> down = new List<KeyCode>();

        public static bool anyKeyDown => down.Count > 0;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        /// <summary>
        /// Presses key for the next frame.
        /// </summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        internal static void BeginFrame()
        {
            down.AddRange(pressed);
            pressed.Clear();
        }

        internal static void EndFrame() => down.Clear();
    }

    public static class Debug
    {
        public static void LogError(object message) => System.Console.Error.WriteLine(message);
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    /// <summary>
    /// No sound: playing only moves time on with the frames, up to the clip's length.
    /// </summary>
    public class AudioSource : Component
    {
        public AudioClip clip { get; set; }
        public bool isPlaying { get; private set; }
        public float time { get; private set; }
        public float volume { get; set; } = 1f;

        public void Play()
        {
            time = 0f;
            isPlaying = clip != null;
        }

        /// <summary>
        /// A playing source stops at the clip's end and its time returns to 0. There is no loop
        /// property, unlike Unity's AudioSource.
        /// </summary>
        internal void Advance(float deltaTime)
        {
            if (!isPlaying)
            {
                return;
            }
            time += deltaTime;
            if (time >= clip.length)
            {
                time = 0f;
                isPlaying = false;
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }
}
