// Stand-in for the Unity engine's math types (Unity is the host and is not rebuilt); rotations through System.Numerics.
using System;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new(0, 0, 0);
        public static Vector3 one => new(1, 1, 1);
        public static Vector3 up => new(0, 1, 0);
        public static Vector3 down => new(0, -1, 0);
        public static Vector3 forward => new(0, 0, 1);
        /// <summary>
        /// Any index other than 0 or 1 reads and writes z; Unity's indexer throws for indexes
        /// outside 0 to 2.
        /// </summary>
        public float this[int i]
        {
            get => i == 0 ? x : i == 1 ? y : z;
            set { if (i == 0) x = value; else if (i == 1) y = value; else z = value; }
        }
        public float sqrMagnitude => x * x + y * y + z * z;
        public Vector3 normalized => sqrMagnitude > 1e-10f ? this / MathF.Sqrt(sqrMagnitude) : zero;
        public static Vector3 operator +(Vector3 a, Vector3 b) => new(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator *(float d, Vector3 a) => a * d;
        public static Vector3 operator /(Vector3 a, float d) => new(a.x / d, a.y / d, a.z / d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).sqrMagnitude < 1e-10f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static float SqrMagnitude(Vector3 v) => v.sqrMagnitude;
        public static Vector3 ProjectOnPlane(Vector3 v, Vector3 normal) => v - normal * (Dot(v, normal) / normal.sqrMagnitude);
        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(float d, Vector2 a) => new(a.x * d, a.y * d);
    }

    public struct Quaternion
    {
        const float Deg = MathF.PI / 180f;
        Numerics.Quaternion q;
        Quaternion(Numerics.Quaternion q) { this.q = q; }
        public static Quaternion identity => new(Numerics.Quaternion.Identity);

        public static Vector3 operator *(Quaternion rotation, Vector3 v)
        {
            var r = Numerics.Vector3.Transform(new Numerics.Vector3(v.x, v.y, v.z), rotation.q);
            return new Vector3(r.X, r.Y, r.Z);
        }

        public static Quaternion Euler(Vector3 e) => new(Numerics.Quaternion.CreateFromYawPitchRoll(e.y * Deg, e.x * Deg, e.z * Deg));

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * new Vector3(1, 0, 0), u = this * Vector3.up;
                return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1f, 1f))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
            }
        }

        static float Degrees(float radians) => (radians / Deg + 360f) % 360f;

        /// <summary>
        /// A zero forward, or one along up, normalizes to NaN here; Unity returns identity for a
        /// zero forward.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var z = Numerics.Vector3.Normalize(new Numerics.Vector3(forward.x, forward.y, forward.z));
            var x = Numerics.Vector3.Normalize(Numerics.Vector3.Cross(new Numerics.Vector3(up.x, up.y, up.z), z));
            var y = Numerics.Vector3.Cross(z, x);
            return new(Numerics.Quaternion.CreateFromRotationMatrix(new Numerics.Matrix4x4(
                x.X, x.Y, x.Z, 0, y.X, y.Y, y.Z, 0, z.X, z.Y, z.Z, 0, 0, 0, 0, 1)));
        }

        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
        {
            var angle = 2f * MathF.Acos(Math.Min(Math.Abs(Numerics.Quaternion.Dot(from.q, to.q)), 1f)) / Deg;
            return angle < 1e-3f ? to : new(Numerics.Quaternion.Slerp(from.q, to.q, Math.Min(1f, maxDegreesDelta / angle)));
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => value < min ? min : value > max ? max : value;
    }

    public static class Random
    {
        static readonly System.Random random = new();
        /// <summary>
        /// NextDouble never returns 1, while Unity's Random.value and float Range can return the
        /// upper end.
        /// </summary>
        public static float value => (float)random.NextDouble();
        public static float Range(float min, float max) => min + value * (max - min);

        public static Vector2 insideUnitCircle
        {
            get
            {
                float angle = value * 2f * MathF.PI, radius = MathF.Sqrt(value);
                return new Vector2(MathF.Cos(angle) * radius, MathF.Sin(angle) * radius);
            }
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public static Color red => new() { r = 1, a = 1 };
        public static Color blue => new() { b = 1, a = 1 };
    }
}
