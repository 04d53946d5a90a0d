// Stand-in for the Unity engine, written from what src/ calls: vectors, rotations and colours.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity, which throws an IndexOutOfRangeException for an index outside 0 to 2, any
    /// index but 0 or 1 reads and writes z in this stub.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        internal Vector3(System.Numerics.Vector3 v) : this(v.X, v.Y, v.Z)
        {
        }

        internal System.Numerics.Vector3 Numerics => new System.Numerics.Vector3(x, y, z);

        public float this[int index]
        {
            get => index == 0 ? x : index == 1 ? y : z;
            set
            {
                if (index == 0) x = value;
                else if (index == 1) y = value;
                else z = value;
            }
        }

        /// <summary>
        /// Makes this vector unit length; one too short to have a direction becomes zero.
        /// </summary>
        public void Normalize()
        {
            float length = Numerics.Length();
            this = length > 1e-5f ? this * (1 / length) : new Vector3(0, 0, 0);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.Numerics + b.Numerics);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.Numerics - b.Numerics);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.Numerics * d);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    public struct Quaternion
    {
        private const float Deg2Rad = MathF.PI / 180;
        private System.Numerics.Quaternion q;

        private Quaternion(System.Numerics.Quaternion q)
        {
            this.q = q;
        }

        public static Quaternion identity => new Quaternion(System.Numerics.Quaternion.Identity);

        /// <summary>
        /// Turns about z, then x, then y, by the given degrees.
        /// </summary>
        public static Quaternion Euler(Vector3 euler) =>
            new Quaternion(System.Numerics.Quaternion.CreateFromYawPitchRoll(euler.y * Deg2Rad, euler.x * Deg2Rad, euler.z * Deg2Rad));

        public static Quaternion AngleAxis(float angle, Vector3 axis) =>
            new Quaternion(System.Numerics.Quaternion.CreateFromAxisAngle(System.Numerics.Vector3.Normalize(axis.Numerics), angle * Deg2Rad));

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(a.q * b.q);
        public static Vector3 operator *(Quaternion rotation, Vector3 point) => new Vector3(System.Numerics.Vector3.Transform(point.Numerics, rotation.q));
    }

    public readonly record struct Color(float r, float g, float b, float a)
    {
        public static Color red => new Color(1, 0, 0, 1);
        public static Color blue => new Color(0, 0, 1, 1);
    }
}
