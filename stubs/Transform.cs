// Plain stand-in for the Unity engine (not Unity): Transform and the value types the scripts use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component
    {
        private Vector3 lp;
        private Quaternion lr = Quaternion.identity;
        private Vector3 ls = Vector3.one;
        [NonSerialized] private Transform up;
        [NonSerialized] internal readonly List<Transform> children = new();

        public Transform parent { get => up; set => SetParent(value); }
        public Vector3 localPosition { get => lp; set => lp = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        // Read back with w >= 0: q and -q are the same turn.
        public Quaternion localRotation { get => lr; set => lr = value.w < 0 ? new Quaternion(-value.x, -value.y, -value.z, -value.w) : value; }
        public Vector3 position { get => up ? up.Point(lp) : lp; set => lp = up ? up.Local(value) : value; }
        public Quaternion rotation { get => up ? up.rotation * lr : lr; set => localRotation = up ? Quaternion.Inverse(up.rotation) * value : value; }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 lossyScale => up ? Vector3.Scale(up.lossyScale, ls) : ls;

        /// <summary>
        /// Keeps world position and rotation, but localScale is left unchanged, so a child's world
        /// scale can change with its new parent; Unity's SetParent with worldPositionStays also
        /// adjusts the local scale to keep the world scale.
        /// </summary>
        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            up?.children.Remove(this);
            up = parent;
            parent?.children.Add(this);
            if (worldPositionStays) { position = p; rotation = r; }
        }

        public void Rotate(float x, float y, float z) => localRotation = lr * Quaternion.Euler(x, y, z);

        internal void CopyFrom(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

        private Vector3 Point(Vector3 p)
        {
            Vector3 q = lp + lr * Vector3.Scale(ls, p);
            return up ? up.Point(q) : q;
        }

        private Vector3 Local(Vector3 world)
        {
            Vector3 d = Quaternion.Inverse(lr) * ((up ? up.Local(world) : world) - lp);
            return new Vector3(d.x / ls.x, d.y / ls.y, d.z / ls.z);
        }
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 one => new(1, 1);
        public static Vector2 down => new(0, -1);
        public Vector2 normalized => ((Vector3)this).normalized;
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new(a.x * f, a.y * f);
        public static Vector2 operator /(Vector2 a, float f) => new(a.x / f, a.y / f);
        public static implicit operator Vector3(Vector2 v) => new(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new(v.x, v.y);
        public override string ToString() => $"({x:0.##}, {y:0.##})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => default;
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 right => new(1, 0, 0);
        public static Vector3 left => new(-1, 0, 0);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this / magnitude : zero;
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new(a.x * b.x, a.y * b.y, a.z * b.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float f) => new(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator *(float f, Vector3 a) => a * f;
        public static Vector3 operator /(Vector3 a, float f) => new(a.x / f, a.y / f, a.z / f);
        /// <summary>
        /// Compares the three floats exactly; Unity's == counts vectors as equal when they lie
        /// within a tiny distance of each other.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object o) => o is Vector3 v && this == v;
        public override int GetHashCode() => HashCode.Combine(x, y, z);
        public override string ToString() => $"({x:0.##}, {y:0.##}, {z:0.##})";
    }

    public record struct Vector3Int(int x, int y, int z)
    {
        public static Vector3Int left => new(-1, 0, 0);
        public static Vector3Int right => new(1, 0, 0);
        public static Vector3Int operator +(Vector3Int a, Vector3Int b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3Int operator *(Vector3Int a, int f) => new(a.x * f, a.y * f, a.z * f);
        public static implicit operator Vector3(Vector3Int v) => new(v.x, v.y, v.z);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new(0, 0, 0, 1);
        public static Quaternion Inverse(Quaternion q) => new(-q.x, -q.y, -q.z, q.w);

        // Degrees, turned about z, then x, then y. Worked in floats, so Euler(0, 180, 0) has a w just below 0.
        public static Quaternion Euler(float x, float y, float z) => Turn(y, 0, 1, 0) * Turn(x, 1, 0, 0) * Turn(z, 0, 0, 1);

        private static Quaternion Turn(float degrees, float ax, float ay, float az)
        {
            float half = degrees / 360f * MathF.PI, s = MathF.Sin(half);
            return new Quaternion(ax * s, ay * s, az * s, MathF.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            Vector3 u = new(q.x, q.y, q.z), t = 2 * Cross(u, v);
            return v + q.w * t + Cross(u, t);
        }

        private static Vector3 Cross(Vector3 a, Vector3 b) => new(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public override string ToString() => $"({x:0.###}, {y:0.###}, {z:0.###}, {w:0.###})";
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new(1, 1, 1);
        public static Color red => new(1, 0, 0);
        public static Color green => new(0, 1, 0);
        public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public const float Infinity = float.PositiveInfinity;
        public static float Atan2(float y, float x) => MathF.Atan2(y, x);
        public static float Abs(float f) => Math.Abs(f);
        public static int Abs(int i) => Math.Abs(i);
        public static float Sign(float f) => f >= 0 ? 1 : -1;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1, so every run draws the same sequence of numbers; Unity seeds its
        /// generator differently at each start.
        /// </summary>
        private static readonly System.Random random = new(1);
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public struct LayerMask
    {
        // Unity's built-in layers and the project's Ground layer (6).
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "Ground" };
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new() { value = value };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
        /// <summary>
        /// Adds the bits instead of OR-ing them and keeps names with no layer: a name given twice
        /// counts twice, and an unknown name, at -1, adds 1 &lt;&lt; -1, which C# shifts as 1
        /// &lt;&lt; 31; Unity's GetMask ORs the bits and skips names it cannot find.
        /// </summary>
        public static int GetMask(params string[] layers) => layers.Sum(n => 1 << NameToLayer(n));
        public override string ToString() => value.ToString();
    }
}
