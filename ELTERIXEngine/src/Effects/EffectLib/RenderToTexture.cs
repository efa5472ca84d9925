/*
 * Captures what other effects draw into a texture resource and can show that texture on screen.
 * Load finds the texture by TexturePath in the resource manager, or creates and registers one,
 * then wraps it in a frame buffer with a color attachment and no depth attachment. The effect
 * manager calls every PreRender before any Render, so PreRender makes this buffer the target for
 * the effects that render after it. Render then either copies another active buffer into this one
 * or switches back to the screen.
 */
using System;
using Tao.OpenGl;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Resources;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Mathlib;

using ELTERIX.Engine.Effects.EffectLib.SceneGraph;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class RenderToTexture : Effect
    {
        /// <summary>
        /// The path is also the resource key, so effects that name the same path share one texture.
        /// </summary>
        private string texturePath = "";
        private bool instantRender;

        public string TexturePath
        {
            get { return texturePath; }
            set { texturePath = value; }
        }

        public bool InstantRender
        {
            get { return instantRender; }
            set { instantRender = value; }
        }

        private FBO buffer;
        private Texture2d texture;


        public override void Load()
        {
            if (Kernel.ResourceManager.Exists(texturePath))
            {
                texture = (Texture2d) Kernel.ResourceManager.Get(texturePath);
            }
            else
            {
                texture = new Texture2d();
                texture.Path = texturePath;
                Kernel.ResourceManager.AddResource(texture);
            }
            buffer = new FBO(texture, null);
        }

        public override void PreRender()
        {
            Kernel.EffectManager.RenderTarget.Active = buffer;
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
        }

        public override void Render(int pTime)
        {
            FBO active = Kernel.EffectManager.RenderTarget.Active;
            // If another buffer became active after this PreRender, its first color texture is
            // drawn into this buffer and that buffer is made active again. Otherwise the screen
            // becomes active and is cleared, and InstantRender draws the captured texture over it.
            if (!active.Equals(buffer))
            {
                Kernel.EffectManager.RenderTarget.Active = buffer;
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
                BaseObject.CenteredRect(active.ColorMap[0], false, 0.5f, 0.5f, 1.0f, 1.0f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
                Kernel.EffectManager.RenderTarget.Active = active;
            }
            else
            {
                Kernel.EffectManager.RenderTarget.Active = null;
                Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);

                if (instantRender)
                {
                    BaseObject.CenteredRect(buffer.ColorMap[0], false, 0.5f, 0.5f, 1.0f, 1.0f, 0.0f, new Color(), SrcBlendMode.Zero, DstBlendMode.Zero);
                }
            }
        }

        public override void Release()
        {
            buffer.Release();
        }
    }
}
