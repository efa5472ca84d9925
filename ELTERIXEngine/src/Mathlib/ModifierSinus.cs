/*
 * Returns sin(offset + t × frequency) × amplitude for a time t, and keeps the given operation in
 * the inherited Op.
 */
namespace ELTERIX.Engine.Mathlib
{
    public class ModifierSinus : Modifier
    {
        private float offset;
        private float frequency = 1.0f;
        private float amplitude = 1.0f;

        public ModifierSinus(Operation pOperation, float pOffset, float pFrequency, float pAmplitude)
        {
            Op = pOperation;
            offset = pOffset;
            frequency = pFrequency;
            amplitude = pAmplitude;
        }

        public override float Evaluate(float t)
        {
            return MathUtil.Sin(offset + t * frequency) * amplitude;
        }
    }
}
