/*
 * Collects the fixed-function and shader state for drawing one surface. Bind applies that state
 * and Unbind releases it, so the two are used as a pair around a draw.
 */
using System.Collections.Generic;
using Tao.OpenGl;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Effects.EffectLib.SceneGraph;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// Surface state of a scene node: colours, textures (texture i on unit i, sampler "tex" + i),
    /// shader, blending and depth use.
    /// </summary>
    public class Material
    {
        /// <summary>
        /// These defaults match the GL material defaults for ambient and specular, and with them a
        /// surface shows no highlight.
        /// </summary>
        private Color ambient = new Color(0.2f, 0.2f, 0.2f, 1);
        private Color specular = new Color(0, 0, 0, 1);
        private float shininess;
        private List<Texture> textures = new List<Texture>();
        private Shader shader;
        /// <summary>
        /// Left at their defaults, both blend fields are Zero, which SetBlendMode reads as blending
        /// off.
        /// </summary>
        private SrcBlendMode blendSrcMode;
        private DstBlendMode blendDstMode;
        private bool zBuffer = true;
        private bool zWrite = true;

        public Color Ambient { get { return ambient; } set { ambient = value; } }
        public Color Specular { get { return specular; } set { specular = value; } }
        public float Shininess { get { return shininess; } set { shininess = value; } }
        public List<Texture> Textures { get { return textures; } }
        public Shader Shader { get { return shader; } set { shader = value; } }
        public SrcBlendMode BlendSrcMode { get { return blendSrcMode; } set { blendSrcMode = value; } }
        public DstBlendMode BlendDstMode { get { return blendDstMode; } set { blendDstMode = value; } }
        public bool ZBuffer { get { return zBuffer; } set { zBuffer = value; } }
        public bool ZWrite { get { return zWrite; } set { zWrite = value; } }

        public void Bind(SceneNode node)
        {
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_AMBIENT, ambient.Data());
            Gl.glMaterialfv(Gl.GL_FRONT_AND_BACK, Gl.GL_SPECULAR, specular.Data());
            Gl.glMaterialf(Gl.GL_FRONT_AND_BACK, Gl.GL_SHININESS, shininess);
            // The shader is bound first, so the sampler settings in the loop below apply to it.
            if (shader != null)
                shader.Bind();
            for (int i = 0; i < textures.Count; i++)
            {
                textures[i].Bind(i);
                if (shader != null)
                    shader.setTextureSampler("tex" + i, i);
            }
            BaseObject.SetBlendMode(blendSrcMode, blendDstMode);
            if (zBuffer)
                Gl.glEnable(Gl.GL_DEPTH_TEST);
            else
                Gl.glDisable(Gl.GL_DEPTH_TEST);
            // Depth writes are set apart from the depth test, so a surface can be tested against
            // depth without writing to it, as blended layers need.
            Gl.glDepthMask(zWrite);
        }

        public void Unbind()
        {
            for (int i = 0; i < textures.Count; i++)
                textures[i].Unbind(i);
            if (shader != null)
                shader.Unbind();
            // Unbind switches blending off and turns depth writes back on, so the next draw starts
            // from these. The depth test is left as Bind set it.
            Gl.glDisable(Gl.GL_BLEND);
            Gl.glDepthMask(true);
        }
    }
}
