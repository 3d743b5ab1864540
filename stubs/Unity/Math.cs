// Stand-in for the Unity engine (UnityEngine): its value types and static services, kept to what the scripts call.
using System;
using System.Linq;

namespace UnityEngine {
    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new(a.x * d, a.y * d);
        public override string ToString() => $"({x:F2}, {y:F2})";
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float SqrMagnitude(Vector3 v) => v.x * v.x + v.y * v.y + v.z * v.z;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion {
        /// <summary>
        /// Identity here is the empty default value, unlike Unity, whose identity quaternion has w
        /// equal to 1.
        /// </summary>
        public static Quaternion identity => new();
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new(1, 1, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public struct LayerMask {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
    }

    public struct Rect {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Keyframe {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    /// <summary>Evaluates linearly between keys and clamps outside them.</summary>
    public class AnimationCurve {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
        public int length => keys.Length;
        public Keyframe this[int index] => keys[index];

        /// <summary>
        /// Unity instead interpolates between keys using each key's tangents.
        /// </summary>
        public float Evaluate(float time) {
            if (keys.Length == 0) return 0;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++) {
                if (time <= keys[i].time) {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[^1].value;
        }
    }

    public static class Time {
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Random {
        private static readonly System.Random Generator = new();
        public static int Range(int minInclusive, int maxExclusive) => Generator.Next(minInclusive, maxExclusive);
    }

    public static class Screen {
        /// <summary>
        /// The screen size is fixed and writable in this stub; in Unity it is read-only and comes
        /// from the actual display or window.
        /// </summary>
        public static int width = 1080, height = 1920;
    }

    public static class Application {
        /// <summary>The player's version setting.</summary>
        public static string version = "1.0";
        /// <summary>
        /// This stays true in this stub, unlike Unity, where it is false while the editor is not in
        /// play mode.
        /// </summary>
        public static bool isPlaying = true;
        public static void OpenURL(string url) => Host.Print("Open URL " + url);
    }

    public static class Debug {
        public static void Log(object message) => Host.Print(message?.ToString());
    }

    /// <summary>The device: a vibration is reported on the host's log.</summary>
    public static class Handheld {
        public static void Vibrate() => Host.Print("Vibrate");
    }

    public static class Gizmos {
        public static Color color;
        public static void DrawSphere(Vector3 center, float radius) => Host.Drawn.Add($"Sphere {center} {radius} {color}");
    }
}
