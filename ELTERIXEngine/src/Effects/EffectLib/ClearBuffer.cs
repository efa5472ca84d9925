/*
 * Clears the color and depth buffers with a settable color each time it renders, then resets the
 * projection matrix to a fixed perspective; Load, PreRender and Release do nothing.
 */
using Tao.OpenGl;

using ELTERIX.Engine.Core;
using ELTERIX.Engine.Graphics;

namespace ELTERIX.Engine.Effects.EffectLib
{
    public class ClearBuffer : Effect
    {
        private Color clearColor = new Color();

        [System.ComponentModel.Category("Data"),
        System.ComponentModel.Description("The background of the render buffer will be cleared with this color."),
        System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
        public Color ClearColor
        {
            get { return clearColor; }
            set { clearColor = value; }
        }

        public override void Load()
        {
        }

        public override void PreRender()
        {
        }

        public override void Render(int pTime)
        {
            Gl.glClearColor(clearColor.R, clearColor.G, clearColor.B, clearColor.A);
            Gl.glClear(Gl.GL_COLOR_BUFFER_BIT | Gl.GL_DEPTH_BUFFER_BIT);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glLoadIdentity();
            // The fixed perspective has a 45 degree vertical field of view, a 4:3 aspect, near 0.1
            // and far 100, and replaces any earlier projection; the matrix mode is left at
            // projection.
            Glu.gluPerspective(45.0, 4.0 / 3.0, 0.1f, 100.0);
        }

        public override void Release()
        {
        }
    }
}
