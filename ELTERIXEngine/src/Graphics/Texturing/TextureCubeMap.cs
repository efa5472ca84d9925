using System;
using Tao.OpenGl;

namespace ELTERIX.Engine.Graphics.Texturing
{
    public class TextureCubeMap : Texture
    {
        public TextureCubeMap()
        {
            target = Gl.GL_TEXTURE_CUBE_MAP;
        }

        /// <summary>
        /// Fills face 0..5 (+X, -X, +Y, -Y, +Z, -Z) with bpp components in the given GL format.
        /// </summary>
        public void Create(int face, int width, int height, int format, int bpp, IntPtr data)
        {
            Bind();
            Gl.glPixelStorei(Gl.GL_UNPACK_ALIGNMENT, 1);
            Gl.glTexImage2D(Gl.GL_TEXTURE_CUBE_MAP_POSITIVE_X + face, 0, bpp, width, height, 0, format, Gl.GL_UNSIGNED_BYTE, data);
            SetFilters(Gl.GL_CLAMP_TO_EDGE);
        }
    }
}
