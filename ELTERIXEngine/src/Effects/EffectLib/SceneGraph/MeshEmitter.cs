using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib.SceneGraph
{
	/// <summary>
	/// Emits particles from random points on the surface of a mesh.
	/// </summary>
	public class MeshEmitter : ParticleEmitter
	{
		private Mesh mesh;

		public MeshEmitter(string pName, int max) : base(pName, max)
		{
		}

		protected override void GenerateEmissionPosition(ref Vector3 dest)
		{
			// Faces holds three vertex indices per triangle, and Mesh must be set before emitting.
			int tri = (int)MathUtil.RangeRandom(0, mesh.Faces.Count/3);
			
			Vector3 v1 = mesh.Vertices[mesh.Faces[tri*3+0]];
			Vector3 v2 = mesh.Vertices[mesh.Faces[tri*3+1]];
			Vector3 v3 = mesh.Vertices[mesh.Faces[tri*3+2]];

			float r1 = MathUtil.UnitRandom();
			float r2 = MathUtil.UnitRandom();

			// Use barycenter for random point in a triangle
			if (r1 + r2 > 1)
			{
				// Pairs summing over 1 fall outside the triangle; mirroring folds them back in,
				// e.g. 0.7 and 0.6 become 0.3 and 0.4, leaving r3 = 0.3.
				r1 = 1.0f - r1;
				r2 = 1.0f - r2;
			}
			float r3 = 1.0f - r1 - r2;

			dest = (r1 * v1 + r2 * v2 + r3 * v3) * localMatrix;
		}

		[System.ComponentModel.Browsable(false)]
		public Mesh Mesh
		{
			get { return mesh; }
			set { mesh = value; }
		}
	}
}
