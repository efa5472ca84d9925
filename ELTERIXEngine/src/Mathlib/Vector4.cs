/*
 * Four public floats, the result of Matrix4 times Vector4.
 */
namespace ELTERIX.Engine.Mathlib
{
    public class Vector4
    {
        public float x, y, z, w;

        public Vector4(float pX, float pY, float pZ, float pW)
        {
            x = pX; y = pY; z = pZ; w = pW;
        }
    }
}
