namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// Three Splines, one per axis, evaluated together into a Vector3.
    /// </summary>
    public class Spline3
    {
        public Spline X { get; } = new Spline();
        public Spline Y { get; } = new Spline();
        public Spline Z { get; } = new Spline();

        /// <summary>
        /// The value of each axis while it has no keys.
        /// </summary>
        public Vector3 Constant
        {
            set
            {
                X.constant = value.x;
                Y.constant = value.y;
                Z.constant = value.z;
            }
        }

        public Spline3()
        {
        }
        public Spline3(float pX, float pY, float pZ)
        {
            Constant = new Vector3(pX, pY, pZ);
        }
        public void AddKey(float pTime, Vector3 pValue, Vector3 pInTangent, Vector3 pOutTangent)
        {
            X.AddKey(pTime, pValue.x, pInTangent.x, pOutTangent.x);
            Y.AddKey(pTime, pValue.y, pInTangent.y, pOutTangent.y);
            Z.AddKey(pTime, pValue.z, pInTangent.z, pOutTangent.z);
        }
        /// <summary>
        /// Adds a key with flat tangents.
        /// </summary>
        public void AddKey(float pTime, Vector3 pValue)
        {
            AddKey(pTime, pValue, new Vector3(), new Vector3());
        }
        public Vector3 Evaluate(float pTime)
        {
            return new Vector3(X.Evaluate(pTime), Y.Evaluate(pTime), Z.Evaluate(pTime));
        }
    }
}
