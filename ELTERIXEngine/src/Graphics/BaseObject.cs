using Tao.OpenGl;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// Shared 2D drawing in the 0..1 screen space with y down.
    /// </summary>
    public static class BaseObject
    {
        /// <summary>
        /// Turns blending on with the given factors; Zero with Zero turns it off.
        /// </summary>
        public static void SetBlendMode(SrcBlendMode src, DstBlendMode dst)
        {
            if (src == SrcBlendMode.Zero && dst == DstBlendMode.Zero)
            {
                Gl.glDisable(Gl.GL_BLEND);
                return;
            }
            Gl.glEnable(Gl.GL_BLEND);
            Gl.glBlendFunc((int)src, (int)dst);
        }

        /// <summary>
        /// Draws the texture on unit 0 as a quad centred at (x, y), turned by rotation degrees and
        /// tinted by color. shaded means the caller has bound its own shader; otherwise fixed-function
        /// texturing draws it. The caller's matrices and enables are restored.
        /// </summary>
        public static void CenteredRect(Texture texture, bool shaded, float x, float y, float width, float height, float rotation, Color color, SrcBlendMode src, DstBlendMode dst)
        {
            Gl.glPushAttrib(Gl.GL_ENABLE_BIT | Gl.GL_COLOR_BUFFER_BIT | Gl.GL_CURRENT_BIT);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();
            Glu.gluOrtho2D(0.0, 1.0, 1.0, 0.0);
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPushMatrix();
            Gl.glLoadIdentity();
            Gl.glTranslatef(x, y, 0);
            Gl.glRotatef(rotation, 0, 0, 1);

            Gl.glDisable(Gl.GL_DEPTH_TEST);
            Gl.glDisable(Gl.GL_LIGHTING);
            SetBlendMode(src, dst);
            texture.Bind(0);
            if (!shaded)
                Gl.glEnable(Gl.GL_TEXTURE_2D);
            Gl.glColor4f(color.R, color.G, color.B, color.A);

            float w = width * 0.5f, h = height * 0.5f;
            // The top of the screen takes the top of the texture (v = 1), as render targets store it.
            Gl.glBegin(Gl.GL_QUADS);
            Gl.glTexCoord2f(0, 1); Gl.glVertex2f(-w, -h);
            Gl.glTexCoord2f(1, 1); Gl.glVertex2f(w, -h);
            Gl.glTexCoord2f(1, 0); Gl.glVertex2f(w, h);
            Gl.glTexCoord2f(0, 0); Gl.glVertex2f(-w, h);
            Gl.glEnd();

            texture.Unbind(0);
            Gl.glMatrixMode(Gl.GL_PROJECTION);
            Gl.glPopMatrix();
            Gl.glMatrixMode(Gl.GL_MODELVIEW);
            Gl.glPopMatrix();
            Gl.glPopAttrib();
        }
    }
}
