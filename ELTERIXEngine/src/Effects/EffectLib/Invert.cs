namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// The picture with its colours inverted.
    /// </summary>
    public class Invert : PostEffect
    {
        public Invert() : base("shaders/pp_invert.shader") { }
    }
}
