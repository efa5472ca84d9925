/*
 * Row-major 4x4 float matrix for building transforms and camera projections on the CPU. Translate,
 * the rotations and Scale each build an elementary matrix and post-multiply it into this one, so
 * the last call is the first applied to a point: Translate then RotateY gives T * R. Rotation
 * angles are in degrees. The static builders produce projection and view matrices, and Data
 * transposes into a fresh array for OpenGL.
 */
using System;

namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// 4x4 matrix stored row by row; Data() gives OpenGL's column-major order.
    /// </summary>
    public class Matrix4
    {
        /// <summary>
        /// Sixteen elements, row r and column c at index r * 4 + c; Identity and Post replace the
        /// array rather than edit it.
        /// </summary>
        internal float[] m;

        /// <summary>
        /// The identity matrix.
        /// </summary>
        public Matrix4()
        {
            Identity();
        }
        /// <summary>
        /// Takes the elements row by row, so m03, m13, m23 are the translation.
        /// </summary>
        public Matrix4(float m00, float m01, float m02, float m03,
                       float m10, float m11, float m12, float m13,
                       float m20, float m21, float m22, float m23,
                       float m30, float m31, float m32, float m33)
        {
            m = new float[] { m00, m01, m02, m03, m10, m11, m12, m13,
                              m20, m21, m22, m23, m30, m31, m32, m33 };
        }
        public void Identity()
        {
            m = new float[16];
            // Indices 0, 5, 10 and 15 are the diagonal elements (0,0), (1,1), (2,2) and (3,3).
            m[0] = m[5] = m[10] = m[15] = 1;
        }
        /// <summary>
        /// Translate, Rotate and Scale post-multiply: this = this * T.
        /// </summary>
        public void Translate(float x, float y, float z)
        {
            Post(new Matrix4(1, 0, 0, x, 0, 1, 0, y, 0, 0, 1, z, 0, 0, 0, 1));
        }
        public void RotateX(float pDegrees)
        {
            // Right-handed: 90 degrees gives c = 0, s = 1, which sends +Y to +Z.
            float c = MathUtil.Cos(MathUtil.DegToRad(pDegrees)), s = MathUtil.Sin(MathUtil.DegToRad(pDegrees));
            Post(new Matrix4(1, 0, 0, 0, 0, c, -s, 0, 0, s, c, 0, 0, 0, 0, 1));
        }
        public void RotateY(float pDegrees)
        {
            float c = MathUtil.Cos(MathUtil.DegToRad(pDegrees)), s = MathUtil.Sin(MathUtil.DegToRad(pDegrees));
            // With 90 degrees this sends +Z to +X.
            Post(new Matrix4(c, 0, s, 0, 0, 1, 0, 0, -s, 0, c, 0, 0, 0, 0, 1));
        }
        public void RotateZ(float pDegrees)
        {
            float c = MathUtil.Cos(MathUtil.DegToRad(pDegrees)), s = MathUtil.Sin(MathUtil.DegToRad(pDegrees));
            // With 90 degrees this sends +X to +Y.
            Post(new Matrix4(c, -s, 0, 0, s, c, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1));
        }
        public void Scale(float x, float y, float z)
        {
            Post(new Matrix4(x, 0, 0, 0, 0, y, 0, 0, 0, 0, z, 0, 0, 0, 0, 1));
        }
        void Post(Matrix4 b)
        {
            // b on the right acts on points before the existing transform; the product's array
            // replaces m.
            m = (this * b).m;
        }
        /// <summary>
        /// A new column-major array, as glLoadMatrixf takes; [12..14] is the translation.
        /// </summary>
        public float[] Data()
        {
            float[] d = new float[16];
            for (int i = 0; i < 16; i++)
                d[i] = m[(i % 4) * 4 + i / 4];
            return d;
        }
        public static Matrix4 operator *(Matrix4 a, Matrix4 b)
        {
            // r starts as identity, but the loop overwrites every element.
            Matrix4 r = new Matrix4();
            // Element (i, j) is row i of a dotted with column j of b.
            for (int i = 0; i < 4; i++)
                for (int j = 0; j < 4; j++)
                    r.m[i * 4 + j] = a.m[i * 4] * b.m[j] + a.m[i * 4 + 1] * b.m[4 + j] +
                                     a.m[i * 4 + 2] * b.m[8 + j] + a.m[i * 4 + 3] * b.m[12 + j];
            return r;
        }
        public static Vector4 operator *(Matrix4 a, Vector4 v)
        {
            // Column-vector product M * v over all four components, with no divide by w.
            float[] m = a.m;
            return new Vector4(m[0] * v.x + m[1] * v.y + m[2] * v.z + m[3] * v.w,
                               m[4] * v.x + m[5] * v.y + m[6] * v.z + m[7] * v.w,
                               m[8] * v.x + m[9] * v.y + m[10] * v.z + m[11] * v.w,
                               m[12] * v.x + m[13] * v.y + m[14] * v.z + m[15] * v.w);
        }
        /// <summary>
        /// As gluPerspective; pFov is the vertical field of view in degrees.
        /// </summary>
        public static Matrix4 PerspectiveMatrix(float pFov, float pAspect, float pNear, float pFar)
        {
            // f is the cotangent of half the field of view; 90 degrees gives f = 1, so x is scaled
            // by 1 / aspect only.
            float f = 1 / (float)Math.Tan(MathUtil.DegToRad(pFov) / 2);
            return new Matrix4(f / pAspect, 0, 0, 0,
                               0, f, 0, 0,
                               0, 0, (pFar + pNear) / (pNear - pFar), 2 * pFar * pNear / (pNear - pFar),
                               0, 0, -1, 0);
        }
        /// <summary>
        /// The exact inverse of PerspectiveMatrix with the same arguments.
        /// </summary>
        public static Matrix4 InversePerspectiveMatrix(float pFov, float pAspect, float pNear, float pFar)
        {
            // The z,w block [[A, B], [-1, 0]] of the projection, with B = 2fn / (n - f), inverts
            // to [[0, -1], [1/B, A/B]], which gives the last two rows here.
            float f = 1 / (float)Math.Tan(MathUtil.DegToRad(pFov) / 2);
            float fn2 = 2 * pFar * pNear;
            return new Matrix4(pAspect / f, 0, 0, 0,
                               0, 1 / f, 0, 0,
                               0, 0, 0, -1,
                               0, 0, (pNear - pFar) / fn2, (pFar + pNear) / fn2);
        }
        /// <summary>
        /// As gluLookAt.
        /// </summary>
        public static Matrix4 LookAtMatrix(Vector3 pEye, Vector3 pTarget, Vector3 pUp)
        {
            // f runs from the eye to the target; s = f x up is the camera's right, and u is
            // rebuilt from s and f so the axes are orthogonal even when pUp is not perpendicular
            // to f.
            Vector3 f = pTarget - pEye;
            f.Normalize();
            // pUp must not be parallel to the view direction, or s has length 0 when it is
            // normalized.
            Vector3 s = Vector3.Cross(f, pUp);
            s.Normalize();
            Vector3 u = Vector3.Cross(s, f);
            // The rows are the camera axes, with -f third so the camera looks down -Z; the last
            // column moves the eye to the origin.
            return new Matrix4(s.x, s.y, s.z, -Dot(s, pEye),
                               u.x, u.y, u.z, -Dot(u, pEye),
                               -f.x, -f.y, -f.z, Dot(f, pEye),
                               0, 0, 0, 1);
        }
        static float Dot(Vector3 a, Vector3 b)
        {
            return a.x * b.x + a.y * b.y + a.z * b.z;
        }
    }
}
