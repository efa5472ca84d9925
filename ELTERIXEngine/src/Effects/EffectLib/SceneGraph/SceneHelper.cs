namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    /// <summary>
    /// A plain node that groups its children under one transform.
    /// </summary>
    public class SceneHelper : SceneNode
    {
        public SceneHelper(string pName)
            : base(pName)
        {}
    }
}
