using System;

namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// Float wrappers over System.Math and one shared random generator.
    /// </summary>
    public static class MathUtil
    {
        static Random random = new Random();

        public static float Sin(float a)
        {
            return (float)Math.Sin(a);
        }
        public static float Cos(float a)
        {
            return (float)Math.Cos(a);
        }
        public static float Acos(float a)
        {
            return (float)Math.Acos(a);
        }
        public static float Abs(float a)
        {
            return Math.Abs(a);
        }
        public static float DegToRad(float a)
        {
            return a * (float)Math.PI / 180;
        }
        public static float RadToDeg(float a)
        {
            return a * 180 / (float)Math.PI;
        }
        /// <summary>
        /// In [0, 1); a multiple of 2^-24, so it never rounds up to 1.
        /// </summary>
        public static float UnitRandom()
        {
            return random.Next(16777216) / 16777216f;
        }
        /// <summary>
        /// In [min, max), so (int)RangeRandom(0, n) is a valid index.
        /// </summary>
        public static float RangeRandom(float min, float max)
        {
            float r = min + UnitRandom() * (max - min);
            // Float rounding can land on max itself.
            return r == max ? min : r;
        }
    }
}
