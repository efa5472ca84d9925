/*
 * Texture whose bind and parameter calls use the 1D target.
 */
using Tao.OpenGl;

namespace ELTERIX.Engine.Graphics.Texturing
{
    public class Texture1d : Texture
    {
        public Texture1d()
        {
            target = Gl.GL_TEXTURE_1D;
        }
    }
}
