using Tao.OpenGl;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// Blends the given texture with an accumulated frame in an off-screen buffer, then draws that
    /// buffer to the screen.
    /// </summary>
    public class MotionBlur : Effect
    {
        private string texturePath = "";
        private Shader shader;
        private FBO accum;

        public string TexturePath
        {
            get { return texturePath; }
            set { texturePath = value; }
        }
        public override void Load()
        {
            // Loads the texture early so the first Render does not pay the load cost.
            Kernel.ResourceManager.Get(texturePath);
            shader = (Shader)(object)Kernel.ResourceManager.Get
                            ("shaders/pp_motionblur.shader");
            accum = new FBO(new Texture2d(), null);
        }
        public override void PreRender()
        { }

        public override void Release()
        {
            accum.Release();
        }

        public override void Render(int pTime)
        {
            // The previous render target is saved so Pop restores it after drawing into accum.
            Kernel.EffectManager.RenderTarget.Push();
            Kernel.EffectManager.RenderTarget.Active = accum;
            shader.Bind();
            // The accumulated buffer is sampled on unit 1 while the source texture uses unit 0.
            accum.ColorMap[0].Bind(1);
            shader.setTextureSampler("colorMap", 0);
            shader.setTextureSampler("accumMap", 1);
            BaseObject.CenteredRect((Texture)(object)Kernel.ResourceManager.Get
                            (texturePath),
                            true, 0.5f, 0.5f, 1, 1, 0,
                            new Color(), SrcBlendMode.Zero,
                            DstBlendMode.Zero);
            accum.ColorMap[0].Unbind(1);
            shader.Unbind();

            Kernel.EffectManager.RenderTarget.Pop();
            // The result is drawn after Pop, so it lands on the outer target.
            BaseObject.CenteredRect(accum.ColorMap[0],
                                    false, 0.5f, 0.5f, 1, 1, 0,
                                    new Color(), SrcBlendMode.Zero,
                                    DstBlendMode.Zero);
        }
    }
}
