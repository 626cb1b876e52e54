// Stand-in for the Unity engine's value types and static services that the scripts call:
// vectors, colours, Mathf, Random, Time, Input, Screen, Debug, Application, Handheld, Camera.
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00})", x, y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", x, y, z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public static class Mathf
    {
        public static int FloorToInt(float f) => (int)Math.Floor(f);
    }

    public static class Random
    {
        internal static System.Random rng = new System.Random();
        /// <summary>The top is left out.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>The top can come out.</summary>
        public static float Range(float min, float max) => min + (float)(rng.Next(0, 1000001) / 1000000.0) * (max - min);
    }

    public static class Time
    {
        public static float deltaTime => Host.FrameTime;
        public static float time => (float)Host.time;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => Host.keyDown == key;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1280 by 720 in this stub; Unity reports the real screen size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>Loads the scene at the end of this frame.</summary>
        public static void LoadLevel(string name) => Host.RequestScene(name);
    }

    public static class Handheld
    {
        /// <summary>
        /// Only prints a line, which tests can look for; on a phone Unity vibrates the device.
        /// </summary>
        public static void Vibrate() => Console.WriteLine("[phone] vibrates");
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Vector3 GetPoint(float distance) => origin + direction * distance;
    }

    /// <summary>The main camera: orthographic, 72 pixels a world unit, centred on the screen.</summary>
    public class Camera : Behaviour
    {
        public const float PixelsPerUnit = 72f;
        public static Camera main { get; } = new Camera();

        public Ray ScreenPointToRay(Vector3 p) => new Ray
        {
            origin = new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, -10),
            direction = new Vector3(0, 0, 1),
        };
    }

    /// <summary>A box collider of the given size in world units, centred on its object.</summary>
    public class BoxCollider : Component
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) < (size.x + other.size.x) / 2 && Math.Abs(a.y - b.y) < (size.y + other.size.y) / 2;
        }
    }

    public class Collision
    {
        public GameObject gameObject { get; }
        public Collision(GameObject other) { gameObject = other; }
    }
}
