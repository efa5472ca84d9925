using System;

namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// A class, not a struct, so components can be set through a property getter.
    /// </summary>
    public class Vector3
    {
        public float x, y, z;

        public float X
        {
            get { return x; }
            set { x = value; }
        }
        public float Y
        {
            get { return y; }
            set { y = value; }
        }
        public float Z
        {
            get { return z; }
            set { z = value; }
        }
        /// <summary>
        /// A new vector each time, so changing it is safe.
        /// </summary>
        public static Vector3 Zero
        {
            get { return new Vector3(); }
        }

        public Vector3()
        {
        }
        public Vector3(float pX, float pY, float pZ)
        {
            x = pX; y = pY; z = pZ;
        }
        /// <summary>
        /// Scales this vector in place to length 1.
        /// </summary>
        public void Normalize()
        {
            float l = (float)Math.Sqrt(x * x + y * y + z * z);
            x /= l; y /= l; z /= l;
        }
        /// <summary>
        /// Writes x, y, z into dest[0..2].
        /// </summary>
        public void Data(float[] dest)
        {
            dest[0] = x; dest[1] = y; dest[2] = z;
        }
        internal static Vector3 Cross(Vector3 a, Vector3 b)
        {
            return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        }
        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }
        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
        public static Vector3 operator *(Vector3 a, float s)
        {
            return new Vector3(a.x * s, a.y * s, a.z * s);
        }
        public static Vector3 operator *(float s, Vector3 a)
        {
            return a * s;
        }
        /// <summary>
        /// Transforms the point (w = 1) by the matrix, as OpenGL does: M * p.
        /// </summary>
        public static Vector3 operator *(Vector3 p, Matrix4 mat)
        {
            float[] m = mat.m;
            return new Vector3(m[0] * p.x + m[1] * p.y + m[2] * p.z + m[3],
                               m[4] * p.x + m[5] * p.y + m[6] * p.z + m[7],
                               m[8] * p.x + m[9] * p.y + m[10] * p.z + m[11]);
        }
    }
}
