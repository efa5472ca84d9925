/*
 * Fades credit text in and out from one texture. Load fetches the texture and shader and fills the
 * alpha spline. Render picks a coord step from the elapsed time and passes it to the bound shader.
 * It then draws one centered rectangle tinted white with the spline's alpha at that time.
 */
using Tao.OpenGl;

using ELTERIX.Engine.Mathlib;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Effects;

namespace ELTERIX.Engine.Effects.EffectLib {
    public class OutroText : Effect {
        private Texture2d texture;
        private Shader shader;
        /// <summary>
        /// Opacity curve for the text, keyed in Load and evaluated once per Render call.
        /// </summary>
        private Spline alpha = new Spline();
        private int coord;

        public OutroText() : base() {
        }

        public override void Load() {
            texture = (Texture2d)Kernel.ResourceManager.Get("textures/credits.png");
            shader = (Shader)Kernel.ResourceManager.Get("shaders/outro_texts.shader");

            // Keys alternate between 0 and 1 every 1000 units up to 11000; the final fade to 0
            // spans 2000 units.
            alpha.AddFlatKey(0.0f, 0.0f);
            alpha.AddFlatKey(1000.0f, 1.0f);
            alpha.AddFlatKey(2000.0f, 0.0f);
            alpha.AddFlatKey(3000.0f, 1.0f);
            alpha.AddFlatKey(4000.0f, 0.0f);
            alpha.AddFlatKey(5000.0f, 1.0f);
            alpha.AddFlatKey(6000.0f, 0.0f);
            alpha.AddFlatKey(7000.0f, 1.0f);
            alpha.AddFlatKey(8000.0f, 0.0f);
            alpha.AddFlatKey(9000.0f, 1.0f);
            alpha.AddFlatKey(10000.0f, 0.0f);
            alpha.AddFlatKey(11000.0f, 1.0f);
            alpha.AddFlatKey(13000.0f, 0.0f);
        }

        public override void PreRender() {
        }

        public override void Release() {
        }

        /// <summary>
        /// Later tests overwrite earlier ones, so coord ends up as the highest step passed. For
        /// example, pTime 4500 clears 0, 2000 and 4000 and gives 3, while exactly 2000 still gives
        /// 1. Each switch point lies on an alpha key of 0. For a pTime of 0 or less, coord keeps
        /// its previous value.
        /// </summary>
        public override void Render(int pTime) {
                if (pTime > 0.0f) {
                    coord = 1;
                }

                if (pTime > 2000.0f) {
                    coord = 2;
                }

                if (pTime > 4000.0f) {
                    coord = 3;
                }

                if (pTime > 6000.0f) {
                    coord = 4;
                }

                if (pTime > 8000.0f) {
                    coord = 5;
                }
               
                if (pTime > 10000.0f) {
                    coord = 6;
                }

                // The shader is bound before the uniform is set and the rectangle drawn, so the
                // draw uses this coord value.
                shader.Bind();
                shader.setUniform1i("coord", coord);
                BaseObject.CenteredRect(texture, true, 0.5f, 0.5f, 0.7f, 0.14f, 0.0f, new Color(1.0f, 1.0f, 1.0f, alpha.Evaluate(pTime)), SrcBlendMode.SrcAlpha, DstBlendMode.OneMinusSrcAlpha);
                shader.Unbind();
    
        }
    }
}
