using System;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
    /// <summary>
    /// Emits particles from random points on a unit sphere in the emitter's local space.
    /// </summary>
    public class SphereEmitter : ParticleEmitter
    {
        public SphereEmitter(string pName, int max) : base(pName, max)
        {
        }

        protected override void GenerateEmissionPosition(ref Vector3 dest)
        {
            // A uniform height and angle give a uniform point on the sphere.
            float z = MathUtil.UnitRandom() * 2.0f - 1.0f;
            float theta = MathUtil.UnitRandom() * 2.0f * (float)Math.PI;
            float r = (float)Math.Sqrt(1.0f - z * z);
            dest = new Vector3(r * MathUtil.Cos(theta), r * MathUtil.Sin(theta), z) * localMatrix;
        }
    }
}
