/*
 * Allocates empty 2D storage, colour or 24-bit depth, for rendering into, with linear filtering
 * and edge clamping.
 */
using System;
using Tao.OpenGl;

namespace ELTERIX.Engine.Graphics.Texturing
{
    public class Texture2d : Texture
    {
        /// <summary>
        /// Colour storage, e.g. for a render target.
        /// </summary>
        public void Create(int width, int height)
        {
            Create(Gl.GL_RGBA8, width, height, Gl.GL_RGBA, Gl.GL_UNSIGNED_BYTE);
        }

        /// <summary>
        /// Depth storage for a render target.
        /// </summary>
        public void CreateDepth(int width, int height)
        {
            Create(Gl.GL_DEPTH_COMPONENT24, width, height, Gl.GL_DEPTH_COMPONENT, Gl.GL_UNSIGNED_INT);
        }

        private void Create(int internalFormat, int width, int height, int format, int type)
        {
            // Bind leaves unit 0 active with this texture on it, which glTexImage2D and SetFilters
            // act on.
            Bind();
            // Null data allocates width x height texels without uploading any.
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, internalFormat, width, height, 0, format, type, IntPtr.Zero);
            SetFilters(Gl.GL_CLAMP_TO_EDGE);
            Unbind();
        }
    }
}
