using Tao.DevIl;
using Tao.OpenGl;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Graphics.Texturing;

namespace ELTERIX.Engine.Resources.Importer
{
    /// <summary>
    /// A 2D texture from an image file in the VFS, decoded by DevIL.
    /// </summary>
    public class ImportTexture2d : Texture2d
    {
        /// <summary>
        /// Decodes the file into a new bound DevIL image, bottom row first as OpenGL takes it, and
        /// returns its name; the caller deletes it.
        /// </summary>
        internal static int LoadImage(string path)
        {
            byte[] bytes = Kernel.Vfs.LoadBinary(path);
            int image;
            Il.ilGenImages(1, out image);
            Il.ilBindImage(image);
            Il.ilEnable(Il.IL_ORIGIN_SET);
            Il.ilOriginFunc(Il.IL_ORIGIN_LOWER_LEFT);
            bool decoded = Il.ilLoadL(Il.ilTypeFromExt(path), bytes, bytes.Length);
            Il.ilDisable(Il.IL_ORIGIN_SET);
            if (!decoded)
                throw new ELTERIXException("Can't decode image " + path);
            Gl.glPixelStorei(Gl.GL_UNPACK_ALIGNMENT, 1);
            return image;
        }

        public override void Load()
        {
            int image = LoadImage(Path);
            Bind();
            Gl.glTexImage2D(Gl.GL_TEXTURE_2D, 0, Il.ilGetInteger(Il.IL_IMAGE_BPP),
                Il.ilGetInteger(Il.IL_IMAGE_WIDTH), Il.ilGetInteger(Il.IL_IMAGE_HEIGHT), 0,
                Il.ilGetInteger(Il.IL_IMAGE_FORMAT), Gl.GL_UNSIGNED_BYTE, Il.ilGetData());
            SetFilters(Gl.GL_REPEAT);
            Unbind();
            Il.ilDeleteImages(1, ref image);
            base.Load();
        }
    }
}
