// Stand-in for the Unity engine, not the engine itself: vectors, time, randomness and input, with
// only the members that the scripts in src/ call, plus the input feed of the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x;
        public float y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2 normalized
        {
            get
            {
                float length = MathF.Sqrt(x * x + y * y);
                return length > 0 ? new Vector2(x / length, y / length) : new Vector2(0, 0);
            }
        }

        public static Vector2 operator *(Vector2 v, float f) => new Vector2(v.x * f, v.y * f);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public float sqrMagnitude => x * x + y * y + z * z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x}, {y}, {z})";
    }

    /// <summary>Keeps the Euler angles it stands for; nothing here turns vectors.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion identity => default;
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;

        public static float Abs(float f) => Math.Abs(f);

        public static bool Approximately(float a, float b) => Math.Abs(a - b) < 1e-6f;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        /// <summary>max is left out.</summary>
        public static int Range(int min, int max) => max > min ? random.Next(min, max) : min;

        /// <summary>In steps of 2^-23 of the span, and max can come up.</summary>
        public static float Range(float min, float max) => min + (max - min) * (random.Next(0x800001) / (float)0x800000);
    }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime => Engine.FrameTime;
    }

    public static class Debug
    {
        /// <summary>There is no renderer, so nothing is drawn.</summary>
        public static void DrawLine(Vector3 start, Vector3 end)
        {
        }
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    public enum KeyCode
    {
        UpArrow,
        W,
        Escape,
    }

    public static class Input
    {
        private static HashSet<string> held = new HashSet<string>();
        private static HashSet<string> heldBefore = new HashSet<string>();
        private static Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>Host side: the keys held and the axis values for the next frame.</summary>
        public static void Feed(IEnumerable<string> keys, IDictionary<string, float> axisValues)
        {
            heldBefore = held;
            held = new HashSet<string>(keys);
            axes = new Dictionary<string, float>(axisValues);
        }

        /// <summary>True in the frame in which the key goes down.</summary>
        public static bool GetKeyDown(string name) => held.Contains(name) && !heldBefore.Contains(name);

        public static bool GetKeyDown(KeyCode key) => GetKeyDown(key == KeyCode.UpArrow ? "up" : key.ToString().ToLower());

        public static float GetAxis(string name) => axes.GetValueOrDefault(name);

        public static float GetAxisRaw(string name) => axes.GetValueOrDefault(name);
    }
}
