/*
 * Holds an RGBA colour as four floats and gives per-component arithmetic on whole colours.
 */
namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// RGBA colour with components from 0 to 1. new Color() is opaque white, the neutral tint.
    /// </summary>
    public class Color
    {
        private float r, g, b, a;

        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }

        /// <summary>
        /// Each of these returns a new instance, so changing a field of one, such as a scene's fog
        /// colour, never alters another.
        /// </summary>
        public static Color White { get { return new Color(1, 1, 1, 1); } }
        public static Color Black { get { return new Color(0, 0, 0, 1); } }
        public static Color Transparent { get { return new Color(0, 0, 0, 0); } }

        public Color() : this(1, 1, 1, 1) { }
        public Color(float pR, float pG, float pB, float pA)
        {
            r = pR; g = pG; b = pB; a = pA;
        }

        /// <summary>
        /// Components are neither clamped nor checked, so White + White gives (2, 2, 2, 2) and
        /// Black - White gives (-1, -1, -1, 0).
        /// </summary>
        public static Color operator +(Color c1, Color c2)
        {
            return new Color(c1.r + c2.r, c1.g + c2.g, c1.b + c2.b, c1.a + c2.a);
        }
        public static Color operator -(Color c1, Color c2)
        {
            return new Color(c1.r - c2.r, c1.g - c2.g, c1.b - c2.b, c1.a - c2.a);
        }
        public static Color operator *(Color c, float f)
        {
            return new Color(c.r * f, c.g * f, c.b * f, c.a * f);
        }

        /// <summary>
        /// Returns a fresh array in r, g, b, a order, the layout that calls such as glMaterialfv
        /// read.
        /// </summary>
        public float[] Data()
        {
            return new float[] { r, g, b, a };
        }
    }
}
