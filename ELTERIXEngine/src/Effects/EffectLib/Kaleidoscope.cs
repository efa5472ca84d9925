namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// The picture mirrored into turning kaleidoscope segments.
    /// </summary>
    public class Kaleidoscope : PostEffect
    {
        public Kaleidoscope() : base("shaders/pp_kaleidoscope.shader") { }

        protected override void SetUniforms(int pTime)
        {
            shader.setUniform1f("t", pTime * 0.001f);
        }
    }
}
