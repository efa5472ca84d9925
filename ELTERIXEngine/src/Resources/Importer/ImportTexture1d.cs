using Tao.DevIl;
using Tao.OpenGl;
using ELTERIX.Engine.Graphics.Texturing;

namespace ELTERIX.Engine.Resources.Importer
{
    /// <summary>
    /// A 1D texture from the first row of the image that the .1dtexture file is.
    /// </summary>
    public class ImportTexture1d : Texture1d
    {
        public override void Load()
        {
            int image = ImportTexture2d.LoadImage(Path);
            Bind();
            Gl.glTexImage1D(Gl.GL_TEXTURE_1D, 0, Il.ilGetInteger(Il.IL_IMAGE_BPP),
                Il.ilGetInteger(Il.IL_IMAGE_WIDTH), 0,
                Il.ilGetInteger(Il.IL_IMAGE_FORMAT), Gl.GL_UNSIGNED_BYTE, Il.ilGetData());
            SetParameteri(Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            SetParameteri(Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            Unbind();
            Il.ilDeleteImages(1, ref image);
            base.Load();
        }
    }
}
