// Stand-in of the Unity engine: vectors, a turn about y, Mathf, Random and Time, with only the
// members the game's scripts and the start call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    /// <summary>Stand-in: a turn about the y axis alone, in degrees; the game turns nothing else.</summary>
    public struct Quaternion
    {
        public float y;
        public static Quaternion identity => new Quaternion();
        public static Quaternion Euler(float x, float y, float z) => new Quaternion { y = y };
        internal static Quaternion Inverse(Quaternion q) => new Quaternion { y = -q.y };
        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion { y = a.y + b.y };
        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            double r = q.y * Math.PI / 180;
            float c = (float)Math.Round(Math.Cos(r), 6), s = (float)Math.Round(Math.Sin(r), 6);
            return new Vector3(v.x * c + v.z * s, v.y, v.z * c - v.x * s);
        }
    }

    public static class Mathf
    {
        public static float Floor(float f) => (float)Math.Floor(f);
        public static int FloorToInt(float f) => (int)Math.Floor(f);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int value) => Math.Abs(value);

        /// <summary>Eases current toward target like a critically damped spring that takes about
        /// smoothTime to get there, over this frame's deltaTime.</summary>
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime)
        {
            float dt = Time.deltaTime;
            if (dt <= 0) return current;
            float omega = 2 / Math.Max(0.0001f, smoothTime), x = omega * dt;
            float decay = 1 / (1 + x + 0.48f * x * x + 0.235f * x * x * x);
            float change = current - target, temp = (currentVelocity + omega * change) * dt;
            currentVelocity = (currentVelocity - omega * temp) * decay;
            float output = target + (change + temp) * decay;
            if (target - current > 0 == output > target)
            {
                output = target;
                currentVelocity = 0;
            }
            return output;
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        /// <summary>An int from min up to, but not including, max.</summary>
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Time
    {
        internal static double now;
        /// <summary>Game time: real time scaled by timeScale.</summary>
        public static float time => (float)now;
        public static float deltaTime { get; internal set; }
        public static float timeScale = 1;
    }
}
