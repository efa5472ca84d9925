/*
 * A plain pair of public floats, with no operations.
 */
namespace ELTERIX.Engine.Mathlib
{
    public class Vector2
    {
        public float x, y;

        public Vector2(float pX, float pY)
        {
            x = pX; y = pY;
        }
    }
}
