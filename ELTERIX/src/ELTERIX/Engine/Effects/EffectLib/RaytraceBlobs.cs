/*
 * Renders a full-screen quad through a shader that is given ten animated spheres, a cube map,
 * lighting settings and a "bass" value taken from an FFT-driven spline, then draws an overlay
 * image whose size follows that bass value. Load fetches the resources, seeds each sphere's base
 * values once and sets up the spline. Render derives each frame's sphere positions from those
 * seeds and pTime, sets the uniforms and calls DrawQuad, which gives every corner a view ray for
 * the shader to interpolate. Load must run before Render, which relies on everything Load fills.
 */
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Graphics;
using Tao.OpenGl;
using System.ComponentModel;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class RaytraceBlobs : Effect
    {
        #region Static

        /// <summary>
        /// Corners of the unit square in the y-flipped orthographic space that DrawQuad sets up,
        /// where y = 0 is the top edge.
        /// </summary>
        private static Vector2 v1 = new Vector2(0.0f, 1.0f);
        private static Vector2 v2 = new Vector2(0.0f, 0.0f);
        private static Vector2 v3 = new Vector2(1.0f, 0.0f);
        private static Vector2 v4 = new Vector2(1.0f, 1.0f);

        #endregion

        Shader shader;
        TextureCubeMap texture;

        Texture2d overlay;

        /// <summary>
        /// Fixed 45-degree, 1.333-aspect, 0.1 to 100 projection, inverted; DrawQuad multiplies
        /// clip-space corners by it to get view-space rays, so this aspect does not change with the
        /// window.
        /// </summary>
        Matrix4 invpers = Matrix4.InversePerspectiveMatrix(45.0f, 1.333f, 0.1f, 100.0f);
        /// <summary>
        /// Evaluated in Render to produce the bass value.
        /// </summary>
        Spline fft = new Spline();

        /// <summary>
        /// The converter lets a property grid expand the vector into separately editable
        /// components.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Data")]
        [Description("Eye position")]
        public Vector3 Eye{ get{ return eye; } set{ eye = value; } }
        Vector3 eye = new Vector3(0, 0, 1);

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Data")]
        [Description("Light position")]
        public Vector3 LightPos{ get{ return lightPos; } set{ lightPos = value;  } }
        Vector3 lightPos = new Vector3(0, 0, 10);

        int maxIterations = 20;
        [Category("Data")]
        [Description("Max iterations")]
        public int MaxIterations{ get{ return maxIterations; } set{ maxIterations = value; } }

        [TypeConverter(typeof(ExpandableObjectConverter))]
        [Category("Data")]
        [Description("Diffuse color")]
        public Color DiffuseColor{get{ return diffuseColor; } set{ diffuseColor = value; } }
        Color diffuseColor = Color.White;

        /// <summary>
        /// Ten spheres stored as four floats each (x seed, y seed, z seed, fourth value); the
        /// length must stay 40 because Render uploads exactly 10 vec4 values from it.
        /// </summary>
        float[] metaballs = new float[4*10];

        public override void Load()
        {
            shader = (Shader)Kernel.ResourceManager.Get("shaders/blobs.shader");
            texture = (TextureCubeMap)Kernel.ResourceManager.Get("textures/metaballs.cubemap");
            overlay = (Texture2d)Kernel.ResourceManager.Get("textures/hulahoop.png");

            // x and y seeds are a unit random shifted down by 0.5, z is half a unit random, and
            // the fourth value lies between 0.8 and 1.4; these seeds do not change after Load.
            for (int i = 0; i < metaballs.Length; i+=4)
            {
                metaballs[i] = MathUtil.UnitRandom()-0.5f;
                metaballs[i+1] = MathUtil.UnitRandom()-0.5f;
                metaballs[i+2] = MathUtil.UnitRandom()*0.5f;
                metaballs[i+3] = MathUtil.RangeRandom(0.8f, 1.4f);
            }

            // A single flat key at 0 gives the spline a base of zero, so its output is what the
            // Add modifier contributes.
            fft.AddFlatKey(0f, 0f);
            fft.Modifier = new ModifierFFT(Modifier.Operation.Add, 5, 20, 1);
        }

        public override void Release()
        {
            
        }

        public override void PreRender()
        {
        }

        /// <summary>
        /// Draws one screen-filling quad: texture unit 0 carries 0..1 coordinates and unit 1
        /// carries that corner's unprojected ray, so the shader gets a ray interpolated for each
        /// pixel. The caller's projection and modelview matrices are pushed first and popped at the
        /// end.
        /// </summary>
        private void DrawQuad()
        {
            // Each corner is taken at clip-space depth 1 and unprojected; all four components are
            // passed on without dividing by w.
            Vector4 ray1 = new Vector4(-1,  1, 1, 1);
            ray1 = invpers*ray1;
            Vector4 ray2 = new Vector4( 1,  1, 1, 1);
            ray2 = invpers*ray2;
            Vector4 ray3 = new Vector4(-1, -1, 1, 1);
            ray3 = invpers*ray3;
            Vector4 ray4 = new Vector4( 1, -1, 1, 1);
            ray4 = invpers*ray4;

            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();                // Reset The Projection Matrix
            // Bottom = 1 and top = 0 flip y, so v2 (0,0) is the top-left corner and pairs with
            // ray1 at clip (-1, 1), while v1 (0,1), the bottom-left, pairs with ray3 at (-1, -1).
            Glu.gluOrtho2D(0.0, 1.0, 1.0, 0.0f);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();                // Reset The Modelview Matrix
            Gl.glDisable(Gl.GL_LIGHTING);

            Gl.glBegin(Gl.GL_QUADS);
                Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0.0f, 0.0f);
                Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, ray3.x, ray3.y, ray3.z, ray3.w);
                Gl.glVertex2f(v1.x, v1.y);
                
                Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 0.0f, 1.0f);
                Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, ray1.x, ray1.y, ray1.z, ray1.w);
                Gl.glVertex2f(v2.x, v2.y);

                Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1.0f, 1.0f);
                Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, ray2.x, ray2.y, ray2.z, ray2.w);
                Gl.glVertex2f(v3.x, v3.y);

                Gl.glMultiTexCoord2f(Gl.GL_TEXTURE0, 1.0f, 0.0f);
                Gl.glMultiTexCoord4f(Gl.GL_TEXTURE1, ray4.x, ray4.y, ray4.z, ray4.w);
                Gl.glVertex2f(v4.x, v4.y);

            Gl.glEnd();
            // Restore Old Projection && Modelview Matrices
            Gl.glMatrixMode(Gl.GL_PROJECTION);                      // Select Projection
            Gl.glPopMatrix();                       // Pop The Matrix
            Gl.glMatrixMode(Gl.GL_MODELVIEW);                       // Select Modelview
            Gl.glPopMatrix(); 
        }

        public override void Render(int pTime)
        {
            // A fresh array each frame, so the seeds in metaballs are never overwritten.
            float[] tmetaballs = new float[metaballs.Length];
            for(int i = 0; i < metaballs.Length; i+=4)
            {
                // With t = pTime*0.001, x = sin(seed + t) * seed * 3; a seed of 0.4 at pTime 0
                // gives sin(0.4) * 1.2 ≈ 0.47, and x never exceeds three times the seed's
                // magnitude.
                tmetaballs[i] = MathUtil.Sin(metaballs[i]+pTime*0.001f)*metaballs[i]*3;
                tmetaballs[i+1] = MathUtil.Sin(metaballs[i+1]+pTime*0.001f)*metaballs[i+1]*3;
                // z = -sin(seed + t) - 2 keeps every sphere's z between -3 and -1.
                tmetaballs[i+2] = -MathUtil.Sin(metaballs[i+2]+pTime*0.001f)-2;
                tmetaballs[i+3] = metaballs[i+3];
            }

            float bass = fft.Evaluate(pTime);

           
            // Unit 0 matches the tex0 sampler index set below.
            texture.Bind(0);

            shader.Bind();
            shader.setUniform3f("eye", eye.x, eye.y, eye.z);
            shader.setUniform3f("lightpos", lightPos.x, lightPos.y, lightPos.z);
            // Only red, green and blue are sent; the colour's alpha is not used.
            shader.setUniform3f("diffuse", diffuseColor.R, diffuseColor.G, diffuseColor.B);
            shader.setUniform1i("maxIterations", maxIterations);
            shader.setUniform1f("time", pTime*0.001f);
            shader.setUniform1f("bass", bass);

            shader.setUniform4fv("metaball", 10, tmetaballs);
            shader.setTextureSampler("tex0", 0);      
            
            DrawQuad();

            shader.Unbind();
            texture.Unbind(0);

            // Width and height scale by bass * 0.5, so at bass 0 the overlay has zero size and at
            // bass 2 it is 0.476695 by 0.7.
            BaseObject.CenteredRect(overlay, false, 0.23835f, 0.62f, 0.476695f*bass*0.5f, 0.7f*bass*0.5f, 0, new Color(), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
        }
    }
}
