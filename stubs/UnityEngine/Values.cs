// Stand-in for the Unity engine (not Unity itself): vectors, maths, randomness, colours, gradients
// and curves, only the members that src/ and host/ call.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public struct Vector3 {
        public float x, y, z;

        public Vector3(float x, float y) : this(x, y, 0) { }

        public Vector3(float x, float y, float z) {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up { get { return new Vector3(0, 1, 0); } }
        public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
        public static Vector3 one { get { return new Vector3(1, 1, 1); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return a + b * -1; }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public static class Mathf {
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Floor(float f) { return MathF.Floor(f); }
        public static float Pow(float f, float p) { return MathF.Pow(f, p); }
        public static float Sqrt(float f) { return MathF.Sqrt(f); }
        public static float Sin(float f) { return MathF.Sin(f); }
        public static float Max(float a, float b) { return Math.Max(a, b); }
    }

    public static class Random {
        static readonly System.Random random = new System.Random();

        /// <summary>The upper bound is left out.</summary>
        public static int Range(int minInclusive, int maxExclusive) {
            return random.Next(minInclusive, maxExclusive);
        }
    }

    public struct Color {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white { get { return new Color(1, 1, 1, 1); } }
    }

    public struct Color32 {
        public byte r, g, b, a;

        public Color32(byte r, byte g, byte b, byte a) {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static implicit operator Color(Color32 c) {
            return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
        }
    }

    public struct GradientColorKey {
        public Color color;
        public float time;

        public GradientColorKey(Color color, float time) {
            this.color = color;
            this.time = time;
        }
    }

    /// <summary>Linear between its colour keys, held at the first and last key.</summary>
    public class Gradient {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];

        public Color Evaluate(float time) {
            Func<Func<Color, float>, float> channel = part => {
                var curve = new AnimationCurve();
                foreach (var key in colorKeys) {
                    curve.AddKey(key.time, part(key.color));
                }
                return curve.Evaluate(time);
            };
            // Alpha is taken from the colour keys here; Unity's Gradient takes alpha only from its
            // separate alpha keys and ignores the colour keys' alpha.
            return new Color(channel(c => c.r), channel(c => c.g), channel(c => c.b), channel(c => c.a));
        }
    }

    /// <summary>Linear between its keys, held at the first and last key; no keys give 0.</summary>
    public class AnimationCurve {
        readonly SortedList<float, float> keys = new SortedList<float, float>();

        public int AddKey(float time, float value) {
            keys[time] = value;
            return keys.IndexOfKey(time);
        }

        public float Evaluate(float time) {
            if (keys.Count == 0) {
                return 0;
            }
            int next = 0;
            while (next < keys.Count && keys.Keys[next] < time) {
                next++;
            }
            if (next == 0 || next == keys.Count) {
                return keys.Values[Math.Min(next, keys.Count - 1)];
            }
            // Unity's curve interpolates with each key's tangents, so its values between keys
            // differ from this straight line.
            float t = (time - keys.Keys[next - 1]) / (keys.Keys[next] - keys.Keys[next - 1]);
            return keys.Values[next - 1] + (keys.Values[next] - keys.Values[next - 1]) * t;
        }
    }
}
