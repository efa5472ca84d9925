using System.Collections.Generic;

namespace ELTERIX.Engine.Mathlib
{
    /// <summary>
    /// Keyed float curve with cubic Hermite segments. Holds the first and last key values
    /// outside the keys, and the constant value when it has no keys.
    /// </summary>
    public class Spline
    {
        class Key
        {
            public float time, value, inTangent, outTangent;
        }

        List<Key> keys = new List<Key>();
        internal float constant;

        public Modifier Modifier { get; set; }

        /// <summary>
        /// Adds a key with zero tangents, for an ease in and out.
        /// </summary>
        public void AddFlatKey(float pTime, float pValue)
        {
            AddKey(pTime, pValue, 0, 0);
        }
        /// <summary>
        /// Tangents are in value change per whole span between two neighbouring keys.
        /// </summary>
        internal void AddKey(float pTime, float pValue, float pInTangent, float pOutTangent)
        {
            int i = 0;
            while (i < keys.Count && keys[i].time <= pTime)
                i++;
            keys.Insert(i, new Key { time = pTime, value = pValue, inTangent = pInTangent, outTangent = pOutTangent });
        }
        public float Evaluate(float pTime)
        {
            float v = constant;
            int n = keys.Count, i = 0;
            while (i < n && keys[i].time <= pTime)
                i++;
            if (n > 0)
            {
                if (i == 0 || i == n)
                    v = keys[i == 0 ? 0 : n - 1].value;
                else
                {
                    Key a = keys[i - 1], b = keys[i];
                    float s = (pTime - a.time) / (b.time - a.time), s2 = s * s, s3 = s2 * s;
                    v = (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * a.outTangent +
                        (3 * s2 - 2 * s3) * b.value + (s3 - s2) * b.inTangent;
                }
            }
            if (Modifier != null)
            {
                float m = Modifier.Evaluate(pTime);
                v = Modifier.Op == Modifier.Operation.Add ? v + m : v * m;
            }
            return v;
        }
    }
}
