// Stand-in for the Unity engine's UnityEngine library: not the engine. It holds only the members that the
// scripts of 001_ARTTrackSM and the player stand-in (stubs/UnityPlayer) call.
using System;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public float this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return x;
                    case 1: return y;
                    case 2: return z;
                    default: throw new IndexOutOfRangeException("Invalid Vector3 index!");
                }
            }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3 { x = a.x + b.x, y = a.y + b.y, z = a.z + b.z };
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3 { x = a.x - b.x, y = a.y - b.y, z = a.z - b.z };
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        /// <summary>
        /// Sets the rotation from angles in degrees: about z, then about x, then about y.
        /// </summary>
        public Vector3 eulerAngles
        {
            set
            {
                double d = Math.PI / 360.0;
                double cx = Math.Cos(value.x * d), sx = Math.Sin(value.x * d);
                double cy = Math.Cos(value.y * d), sy = Math.Sin(value.y * d);
                double cz = Math.Cos(value.z * d), sz = Math.Sin(value.z * d);
                x = (float)(sx * cy * cz + cx * sy * sz);
                y = (float)(cx * sy * cz - sx * cy * sz);
                z = (float)(cx * cy * sz - sx * sy * cz);
                w = (float)(cx * cy * cz + sx * sy * sz);
            }
        }
    }

    public struct Matrix4x4
    {
        public float m00, m01, m02, m10, m11, m12, m20, m21, m22;

        public static Matrix4x4 identity
        {
            get { return new Matrix4x4 { m00 = 1, m11 = 1, m22 = 1 }; }
        }

        /// <summary>
        /// Applies the 3x3 part only: no translation.
        /// </summary>
        public Vector3 MultiplyVector(Vector3 v)
        {
            return new Vector3
            {
                x = m00 * v.x + m01 * v.y + m02 * v.z,
                y = m10 * v.x + m11 * v.y + m12 * v.z,
                z = m20 * v.x + m21 * v.y + m22 * v.z
            };
        }
    }

    public class Transform
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; }
    }

    public class MonoBehaviour
    {
        public Transform transform { get; } = new Transform();
    }

    /// <summary>
    /// The engine's console is standard output here.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine(message);
        }
    }
}
