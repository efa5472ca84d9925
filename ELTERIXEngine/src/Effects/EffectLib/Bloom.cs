using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// The picture plus its blurred bright parts times Strength times Mult; with no keys the
    /// picture passes unchanged.
    /// </summary>
    public class Bloom : PostEffect
    {
        private Spline strength = new Spline();
        private Spline mult = new Spline();

        public Bloom() : base("shaders/pp_bloom.shader") { }

        public Spline Strength
        {
            get { return strength; }
        }
        public Spline Mult
        {
            get { return mult; }
        }

        protected override void SetUniforms(int pTime)
        {
            shader.setUniform1f("strength", strength.Evaluate(pTime) * mult.Evaluate(pTime));
        }
    }
}
