/*
 * Keeps two frame buffers alive across frames: each Render draws the source texture through the
 * motion blur shader into one buffer while sampling the other, then presents the result. Load must
 * run before Render, since the shader and both buffers are created there, and Release frees the
 * buffers. Because the swap happens at the start of Render, the buffer shown at the end of one
 * frame is the one sampled during the next.
 */
using Tao.OpenGl;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Mathlib;

namespace ELTERIX.Engine.Effects.EffectLib
{
    /// <summary>
    /// Blends the given texture with the accumulated frame into the other of two off-screen buffers,
    /// then draws that buffer to the screen.
    /// </summary>
    public class MotionBlur : Effect
    {
        private string texturePath = "";
        private Shader shader;
        private FBO accum;
        private FBO previous;

        public string TexturePath
        {
            get { return texturePath; }
            set { texturePath = value; }
        }
        public override void Load()
        {
            Kernel.ResourceManager.Get(texturePath);
            shader = (Shader)Kernel.ResourceManager.Get
                            ("shaders/pp_motionblur.shader");
            accum = new FBO(new Texture2d(), null);
            previous = new FBO(new Texture2d(), null);
        }
        public override void PreRender()
        { }

        public override void Release()
        {
            accum.Release();
            previous.Release();
        }

        public override void Render(int pTime)
        {
            // The buffers swap each frame, so the last frame's is sampled while this one's is drawn.
            FBO last = accum;
            accum = previous;
            previous = last;
            // Push saves the current target so that Pop can restore it before the final draw to
            // the screen.
            Kernel.EffectManager.RenderTarget.Push();
            Kernel.EffectManager.RenderTarget.Active = accum;
            shader.Bind();
            // The previous frame goes on texture unit 1 to match the accumMap sampler, leaving
            // unit 0 for colorMap.
            previous.ColorMap[0].Bind(1);
            shader.setTextureSampler("colorMap", 0);
            shader.setTextureSampler("accumMap", 1);
            BaseObject.CenteredRect((Texture)Kernel.ResourceManager.Get
                            (texturePath),
                            true, 0.5f, 0.5f, 1, 1, 0,
                            new Color(), SrcBlendMode.Zero,
                            DstBlendMode.Zero);
            previous.ColorMap[0].Unbind(1);
            shader.Unbind();

            Kernel.EffectManager.RenderTarget.Pop();
            BaseObject.CenteredRect(accum.ColorMap[0],
                                    false, 0.5f, 0.5f, 1, 1, 0,
                                    new Color(), SrcBlendMode.Zero,
                                    DstBlendMode.Zero);
        }
    }
}
