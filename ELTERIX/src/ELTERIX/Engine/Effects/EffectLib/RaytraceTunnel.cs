/*
 * Draws one screen-filling quad through tunnel.shader, with a cubemap bound on unit 0. Render
 * evaluates an FFT-modified spline once per frame into aura, which feeds the e and lightpos z
 * values and the fft uniform. DrawQuad gives each corner a 0–1 coordinate on texture unit 0 and,
 * on unit 1, that corner's NDC point at depth 1 mapped back through the inverse perspective
 * matrix, which the shader then receives interpolated across the quad.
 */
namespace ELTERIX.Engine.Effects.EffectLib
{
	using System.ComponentModel;
	using ELTERIX.Engine.Core;
	using ELTERIX.Engine.Graphics;
	using ELTERIX.Engine.Graphics.Shading;
	using ELTERIX.Engine.Mathlib;
	using Tao.OpenGl;

	public class RaytraceTunnel : Effect
	{
		#region Static

		/// <summary>
		/// These are corners in the space set by gluOrtho2D(0,1,1,0), where y grows downward: v1
		/// (0,1) is bottom-left, v2 (0,0) top-left, v3 (1,0) top-right and v4 (1,1) bottom-right.
		/// </summary>
		private static Vector2 v1 = new Vector2(0,1);
		private static Vector2 v2 = new Vector2(0,0);
		private static Vector2 v3 = new Vector2(1,0);
		private static Vector2 v4 = new Vector2(1,1);

		#endregion

		#region Fields

		/// <summary>
		/// This is the inverse of a 45° perspective with aspect 1.333 and near/far 0.1/100;
		/// DrawQuad uses it to carry NDC corners back into view space.
		/// </summary>
		private Matrix4 invpers = Matrix4.InversePerspectiveMatrix(45.0f, 1.333f, 0.1f, 100f);
		private Shader shader;
		private Texture texture;

		private Vector3 eye = new Vector3 (0, 0, 1);
		private Vector3 lightPos = new Vector3 (0, 0, 10);
		/// <summary>
		/// Load gives it a single flat 0 key, so its value comes entirely from the added
		/// ModifierFFT.
		/// </summary>
		private Spline fft = new Spline();
		private int maxIterations = 40;
		private Color diffuseColor = Color.White;

		#endregion

		#region Props

		[Category("Data")]
		[Description("Eye position")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Vector3 Eye
		{
			get { return eye; }
			set { eye = value; }
		}

		[Category("Data")]
		[Description("Light position")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Vector3 LightPos
		{
			get { return lightPos; }
			set { lightPos = value; }
		}

		[Category("Data")]
		[Description("Diffuse color")]
		[TypeConverter(typeof(ExpandableObjectConverter))]
		public Color DiffuseColor
		{
			get { return diffuseColor; }
			set { diffuseColor = value; }
		}

		[Category("Data")]
		[Description("Max iterations")]
		public int MaxIterations
		{
			get { return maxIterations; }
			set { maxIterations = value; }
		}

		#endregion

		#region Methods

		public override void Load()
		{
			shader = (Shader)Kernel.ResourceManager.Get("shaders/tunnel.shader");
			texture = (Texture)Kernel.ResourceManager.Get("textures/metaballs.cubemap");
			fft.AddFlatKey(0, 0);
			fft.Modifier = new ModifierFFT(Modifier.Operation.Add, 5, 15f, 0.5f);
		}

		public override void Release()
		{

		}

		public override void PreRender()
		{
			
		}
		
		private void DrawQuad()
		{
			Vector4 p4 = new Vector4(-1,  1, 1, 1);
			p4 = invpers * p4;

			Vector4 p3 = new Vector4(1,  1, 1, 1);
			p3 = invpers * p3;
			
			Vector4 p1 = new Vector4(-1, -1, 1, 1);
			p1 = invpers * p1;

			Vector4 p2 = new Vector4(1, -1, 1, 1);
			p2 = invpers * p2;

			// Both matrices are pushed and reset so the quad lands on the unit square whatever the
			// caller's transforms are, then popped at the end so the caller gets them back
			// unchanged.
			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glPushMatrix();
			Gl.glLoadIdentity();
			Glu.gluOrtho2D(0.0, 1.0, 1.0, 0.0);
			
			Gl.glMatrixMode(Gl.GL_MODELVIEW);
			Gl.glPushMatrix();
			Gl.glLoadIdentity();
			
			Gl.glDisable(Gl.GL_LIGHTING);
			
			Gl.glBegin(Gl.GL_QUADS);
			// Each vertex pairs a screen corner with the unprojected point of that same corner;
			// for example, bottom-left v1 gets p1, which comes from NDC (-1,-1).
			Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0.0f, 0.0f);
			Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, p1.x, p1.y, p1.z, p1.w);
			Gl.glVertex2f(v1.x, v1.y);
			Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0.0f, 1.0f);
			Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, p4.x, p4.y, p4.z, p4.w);
			Gl.glVertex2f(v2.x, v2.y);
			Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1.0f, 1.0f);
			Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, p3.x, p3.y, p3.z, p3.w);
			Gl.glVertex2f(v3.x, v3.y);
			Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1.0f, 0.0f);
			Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, p2.x, p2.y, p2.z, p2.w);
			Gl.glVertex2f(v4.x, v4.y);
			Gl.glEnd();
			
			Gl.glMatrixMode(Gl.GL_PROJECTION);
			Gl.glPopMatrix();
			
			Gl.glMatrixMode(Gl.GL_MODELVIEW);
			Gl.glPopMatrix();
		} 

		public override void Render(int pTime)
		{
			float aura = fft.Evaluate(pTime);

			texture.Bind(0);
			shader.Bind();
			// z = -pTime*0.01 + aura*2, so z drops by 10 for every 1000 of pTime, offset by twice
			// the FFT value; pTime 5000 with aura 1 gives -50 + 2 = -48. lightpos receives this
			// same computed value.
			shader.setUniform3f("e", eye.x, eye.y, -pTime*0.01f+aura*2);
			shader.setUniform3f("lightpos", eye.x, eye.y, -pTime*0.01f+aura*2);
			shader.setUniform3f("diffuse", diffuseColor.R, diffuseColor.G, diffuseColor.B);
			shader.setUniform1i("maxIterations", maxIterations);
			shader.setUniform1f("time", pTime*0.001f);
			shader.setUniform1f("fft", aura);
			// Sampler unit 0 matches texture.Bind(0) above.
			shader.setTextureSampler("tex0", 0);
			DrawQuad();
			shader.Unbind();
			texture.Unbind(0);
		}

		#endregion
	}
}
