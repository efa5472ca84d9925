namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// A time function that a Spline adds to or multiplies its value by, according to Op.
    /// </summary>
    public abstract class Modifier
    {
        public enum Operation { Add, Modulation }

        public Operation Op { get; set; }

        public abstract float Evaluate(float t);
    }
}
