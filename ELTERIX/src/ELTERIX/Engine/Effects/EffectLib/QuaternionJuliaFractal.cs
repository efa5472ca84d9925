/*
*	PURPOSE: Quaternion julian fractal
*	LANGUAGE: C#
*	CREATED: 07.12.2012
*/
using System.ComponentModel;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Mathlib;
using Tao.OpenGl;

using Color = ELTERIX.Engine.Graphics.Color;

namespace ELTERIX.Engine.Effects.EffectLib
{
	/// <summary>
	/// Drives a quaternion Julia fractal shader. Load fetches the shader and fills a random spline.
	/// Render sends the parameters as uniforms every frame and then draws one full-screen quad
	/// through DrawQuad. Each quad corner carries a far-plane point unprojected by invpers on
	/// texture unit 1. The editable properties only change fields, so their values reach the shader
	/// on the next Render.
	/// </summary>
	public class QuaternionJuliaFractal : Effect
	{
		/// <summary>
		/// Inverse of a 45-degree, 1.333 aspect perspective with near 0.1 and far 100. It turns the
		/// clip-space corners in DrawQuad back into view space.
		/// </summary>
		Matrix4 invpers = Matrix4.InversePerspectiveMatrix(45, 1.333f, 0.1f,100.0f);
		Shader shader;
		Vector3 eye = new Vector3(0,0,3);
		Color diffuseColor = new Color(0.5f, 0.8f, 0.7f, 1.0f);
		Spline3 c = new Spline3();
		
		/// <summary>
		/// Defaults for the uniforms set in Render. These five values are passed to the shader
		/// unchanged.
		/// </summary>
		int maxIterations = 10;
		float epsilon = 0.002f;
		float delta = 0.0001f;
		float thresholdValue = 8;
		float radius2 = 2.0f;

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Data"), Description("Eye position")]
		public Vector3 Eye
		{
			get { return eye; }
			set { eye = value; }	
		}

		[TypeConverter(typeof(ExpandableObjectConverter))]
		[Category("Data"), Description("Diffuse color")]
		public Color DiffuseColor
		{
			get { return diffuseColor; }
			set { diffuseColor = value; }	
		}

		[Category("Data"), Description("Max iterations")]
		public int MaxIterations
		{
			get { return maxIterations; }
			set { maxIterations = value; }	
		}

		[Category("Data"), Description("Epsilon")]
		public float Epsilon
		{
			get { return epsilon; }
			set { epsilon = value; }	
		}

		[Category("Data"), Description("radius^2")]
		public float Radius2
		{
			get { return radius2; }
			set { radius2 = value; }	
		}

		[Category("Data"), Description("Delta")]
		public float Delta
		{
			get { return delta; }
			set { delta = value; }	
		}

		[Category("Data"), Description("Threshold value")]
		public float ThresholdValue
		{
			get { return thresholdValue; }
			set { thresholdValue = value; }	
		}

		public override void Load()
		{
			shader = (Shader)Kernel.ResourceManager.Get("shaders/julian_fractal.shader");

			// Twenty keys spaced 800 apart span time 0 to 15200. Each component is a random value
			// passed through sine and scaled by 0.8, so the path differs on every Load.
			for(int i=0; i<20; i++)
			{
				c.AddKey(i*800, new Vector3( MathUtil.Sin(MathUtil.UnitRandom()) * 0.8f,
															 MathUtil.Sin(MathUtil.UnitRandom()) * 0.8f, 
															 MathUtil.Sin(MathUtil.UnitRandom()) * 0.8f),
												new Vector3(0,0,0), new Vector3(0,0,0));
			}
			c.X.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 150, 0);	
            c.Y.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 150, 0);
            c.Z.Modifier = new ModifierFFT(Modifier.Operation.Modulation, 100, 150, 0);
		}

		public override void Release()
		{
		}

		public override void PreRender()
		{
		}

	   static Vector2 v1 = new Vector2(0, 1);
	   static Vector2 v2 = new Vector2(0, 0);
	   static Vector2 v3 = new Vector2(1, 0);
	   static Vector2 v4 = new Vector2(1, 1);
	   /// <summary>
	   /// Each corner (x, y, 1, 1) is multiplied by invpers and sent as a four-component coordinate
	   /// on texture unit 1, alongside an ordinary 0–1 coordinate on unit 0.
	   /// </summary>
	   void DrawQuad()
	   {
		   Vector4 v1_t = new Vector4(-1,  1, 1, 1);
		   v1_t = invpers * v1_t;
		   Vector4 v2_t = new Vector4( 1,  1, 1, 1);
		   v2_t = invpers * v2_t;
		   Vector4 v3_t = new Vector4(-1, -1, 1, 1);
		   v3_t = invpers * v3_t;
		   Vector4 v4_t = new Vector4( 1, -1, 1, 1);
		   v4_t = invpers * v4_t;
		   Gl.glMatrixMode( Gl.GL_PROJECTION );
		   Gl.glPushMatrix();
				Gl.glLoadIdentity();
				// gluOrtho2D(0, 1, 1, 0) puts y = 0 at the top. Vertex (0, 1) is therefore the
				// bottom-left corner, and it receives the transformed (-1, -1) corner.
				Glu.gluOrtho2D( 0, 1, 1, 0 );
				Gl.glMatrixMode( Gl.GL_MODELVIEW );
				Gl.glPushMatrix();
					 Gl.glLoadIdentity();
					 Gl.glDisable( Gl.GL_LIGHTING );
					 Gl.glBegin( Gl.GL_QUADS );
						Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0, 0); 
                        Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, v3_t.x, v3_t.y, v3_t.z, v3_t.w); 
                        Gl.glVertex2f(v1.x, v1.y); 

                        Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0, 1);
                        Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, v1_t.x, v1_t.y, v1_t.z, v1_t.w); 
                        Gl.glVertex2f(v2.x, v2.y);

                        Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1, 1);
                        Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, v2_t.x, v2_t.y, v2_t.z, v2_t.w); 
                        Gl.glVertex2f(v3.x, v3.y);
                        
                        Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1, 0);
                        Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, v4_t.x, v4_t.y, v4_t.z, v4_t.w); 
                        Gl.glVertex2f(v4.x, v4.y);
					Gl.glEnd();
				// Both pushed stacks are popped, and the matrix mode ends on modelview.
				Gl.glMatrixMode( Gl.GL_PROJECTION );
			 Gl.glPopMatrix();
			 Gl.glMatrixMode(Gl.GL_MODELVIEW);
		 Gl.glPopMatrix();
	   }

		public override void Render(int pTime)
		{
			shader.Bind();
				// All three components use the same sin(pTime * 0.0005), halved into [-0.5, 0.5].
				// For example, pTime 3142 gives about 0.5 each, and the cycle repeats roughly
				// every 12566 time units. The fourth component is fixed at 0.5.
				Vector3 c_calc = new Vector3(MathUtil.Sin(pTime * 0.0005f), MathUtil.Sin(pTime * 0.0005f), MathUtil.Sin(pTime * 0.0005f));
				c_calc *= 0.5f; 
				shader.setUniform4f("c", c_calc.x, c_calc.y, c_calc.z, 0.5f);
				shader.setUniform3f("eye", eye.x, eye.y, eye.z);
				shader.setUniform1f("epsilon", epsilon);
				shader.setUniform1f("delta", delta);
				shader.setUniform1f("threshold", thresholdValue);
				shader.setUniform1f("radius_2", radius2);
				// Only the RGB channels of diffuseColor are sent; its alpha is not used here.
				shader.setUniform3f("diffuse", diffuseColor.R, diffuseColor.G, diffuseColor.B);
				shader.setUniform1i("maxIterations", maxIterations);
				DrawQuad();
			shader.Unbind();
		}
	}
}
