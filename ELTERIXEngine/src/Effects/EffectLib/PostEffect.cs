using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;

namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// Draws the texture at TexturePath full-screen through the effect's own shader, which samples
    /// it as colorMap on unit 0.
    /// </summary>
    public abstract class PostEffect : Effect
    {
        private string texturePath = "";
        private string shaderPath;
        protected Shader shader;

        protected PostEffect(string pShaderPath)
        {
            shaderPath = pShaderPath;
        }

        public string TexturePath
        {
            get { return texturePath; }
            set { texturePath = value; }
        }

        public override void Load()
        {
            Kernel.ResourceManager.Get(texturePath);
            shader = (Shader)Kernel.ResourceManager.Get(shaderPath);
        }
        public override void PreRender()
        {
        }
        public override void Release()
        {
        }

        /// <summary>
        /// Sets the shader's own uniforms for pTime; the shader is bound.
        /// </summary>
        protected virtual void SetUniforms(int pTime)
        {
        }

        public override void Render(int pTime)
        {
            shader.Bind();
            shader.setTextureSampler("colorMap", 0);
            SetUniforms(pTime);
            BaseObject.CenteredRect((Texture)Kernel.ResourceManager.Get(texturePath), true, 0.5f, 0.5f, 1.0f, 1.0f, 0, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
            shader.Unbind();
        }
    }
}
