namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// The picture distorted by a moving plasma.
    /// </summary>
    public class ScreenPlasma : PostEffect
    {
        public ScreenPlasma() : base("shaders/pp_plasma.shader") { }

        protected override void SetUniforms(int pTime)
        {
            shader.setUniform1f("t", pTime * 0.001f);
        }
    }
}
