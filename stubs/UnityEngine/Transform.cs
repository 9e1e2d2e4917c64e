// Stand-in for the Unity engine, so that the scripts build and run without it: a Transform,
// its vectors and rotations.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Position and rotation of an object; localEulerAngles and rotation are two views of one value.
    /// </summary>
    public class Transform : Component
    {
        public Vector3 position;

        /// <summary>
        /// This stub has no parents, so rotation is also the local rotation, unlike Unity, where
        /// rotation is world space.
        /// </summary>
        public Quaternion rotation = new Quaternion(0f, 0f, 0f, 1f);

        public Vector3 localEulerAngles
        {
            // Angles come back between -180 and 180 here, with pitch between -90 and 90, whereas
            // Unity's localEulerAngles returns 0 to 360; a yaw this stub gives as -20 would read
            // 340 in Unity.
            get { return rotation.ToEulerAngles(); }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward => rotation * new Vector3(0f, 0f, 1f);
    }

    /// <summary>
    /// A point or direction.
    /// </summary>
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
    }

    /// <summary>
    /// A rotation; Euler angles in degrees turn about Z, then X, then Y.
    /// </summary>
    public struct Quaternion
    {
        private const float ToDegrees = 180f / MathF.PI;

        public float x;
        public float y;
        public float z;
        public float w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        internal static Quaternion Euler(Vector3 degrees)
        {
            return Axis(0f, 1f, 0f, degrees.y) * Axis(1f, 0f, 0f, degrees.x) * Axis(0f, 0f, 1f, degrees.z);
        }

        private static Quaternion Axis(float ax, float ay, float az, float degrees)
        {
            float half = degrees / ToDegrees / 2f;
            float sin = MathF.Sin(half);
            return new Quaternion(ax * sin, ay * sin, az * sin, MathF.Cos(half));
        }

        internal Vector3 ToEulerAngles()
        {
            float pitch = MathF.Asin(Math.Clamp(-2f * (y * z - w * x), -1f, 1f));
            float yaw = MathF.Atan2(2f * (x * z + w * y), 1f - 2f * (x * x + y * y));
            float roll = MathF.Atan2(2f * (x * y + w * z), 1f - 2f * (x * x + z * z));
            return new Vector3(pitch * ToDegrees, yaw * ToDegrees, roll * ToDegrees);
        }

        /// <summary>
        /// The rotation that looks along forward with world up, so it has no roll.
        /// </summary>
        public static Quaternion LookRotation(Vector3 forward)
        {
            float length = MathF.Sqrt(forward.x * forward.x + forward.y * forward.y + forward.z * forward.z);
            return Euler(new Vector3(MathF.Asin(-forward.y / length) * ToDegrees, MathF.Atan2(forward.x, forward.z) * ToDegrees, 0f));
        }

        public static Quaternion Lerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0f, 1f);
            Quaternion q = new Quaternion(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t, a.w + (b.w - a.w) * t);
            float length = MathF.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / length, q.y / length, q.z / length, q.w / length);
        }

        public static Quaternion operator *(Quaternion a, Quaternion b)
        {
            return new Quaternion(
                a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
                a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
                a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
                a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
        }

        public static Vector3 operator *(Quaternion q, Vector3 v)
        {
            float tx = 2f * (q.y * v.z - q.z * v.y);
            float ty = 2f * (q.z * v.x - q.x * v.z);
            float tz = 2f * (q.x * v.y - q.y * v.x);
            return new Vector3(v.x + q.w * tx + q.y * tz - q.z * ty, v.y + q.w * ty + q.z * tx - q.x * tz, v.z + q.w * tz + q.x * ty - q.y * tx);
        }
    }
}
