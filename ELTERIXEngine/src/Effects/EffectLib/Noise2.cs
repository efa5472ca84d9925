/*
 * Post effect that draws a texture through the pp_noise2 shader together with a second noise
 * texture. Load fetches the source texture and the shader through the resource manager, so Render
 * only binds, sets uniforms and draws.
 */
using System;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class Noise2 : Effect
    {
        private String texturePath = "";
        private String noisePath = "textures/nojzi.png";
        private Shader shader;

        public String TexturePath
        {
            get { return this.texturePath; }
            set { this.texturePath = value; }
        }

        public override void Load()
        {
            // Preload
            Kernel.ResourceManager.Get(this.texturePath);

            // Load shader
            shader = (Shader)Kernel.ResourceManager.Get("shaders/pp_noise2.shader");
        }
        public override void Release()
        {
        }
        public override void PreRender()
        {
        }
        public override void Render(int pTime)
        {
            shader.Bind();
            // pTime arrives in milliseconds and the shader receives seconds, e.g. 2500 becomes
            // 2.5.
            shader.setUniform1f("t", pTime * 0.001f);
            ((Texture)Kernel.ResourceManager.Get(noisePath)).Bind(1);
            // colorMap reads texture unit 0 and noise reads unit 1, where the noise texture was
            // bound just above.
            shader.setTextureSampler("colorMap", 0);
            shader.setTextureSampler("noise", 1);
            BaseObject.CenteredRect((Texture)Kernel.ResourceManager.Get(texturePath), true, 0.5f, 0.5f, 1.0f, 1.0f, 0, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
            ((Texture)Kernel.ResourceManager.Get(noisePath)).Unbind();
            shader.Unbind();
            ((Texture)Kernel.ResourceManager.Get(noisePath)).Unbind(1);
        }
    }
}
