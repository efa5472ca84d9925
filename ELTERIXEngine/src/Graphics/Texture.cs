using Tao.OpenGl;
using ELTERIX.Engine.Resources;

namespace ELTERIX.Engine.Graphics
{
    /// <summary>
    /// An OpenGL texture; its name is generated on first use of ID.
    /// </summary>
    public class Texture : Resource
    {
        private int id;
        protected int target = Gl.GL_TEXTURE_2D;

        public int ID
        {
            get
            {
                if (id == 0)
                    Gl.glGenTextures(1, out id);
                return id;
            }
        }

        public void Bind()
        {
            Bind(0);
        }
        /// <summary>
        /// Binds on the given unit and leaves unit 0 active.
        /// </summary>
        public void Bind(int unit)
        {
            Gl.glActiveTexture(Gl.GL_TEXTURE0 + unit);
            Gl.glBindTexture(target, ID);
            Gl.glActiveTexture(Gl.GL_TEXTURE0);
        }
        public void Unbind()
        {
            Unbind(0);
        }
        public void Unbind(int unit)
        {
            Gl.glActiveTexture(Gl.GL_TEXTURE0 + unit);
            Gl.glBindTexture(target, 0);
            Gl.glActiveTexture(Gl.GL_TEXTURE0);
        }
        /// <summary>
        /// Sets a parameter of the texture bound on unit 0.
        /// </summary>
        public void SetParameteri(int name, int value)
        {
            Gl.glTexParameteri(target, name, value);
        }

        /// <summary>
        /// Linear filtering with the given wrap mode, for the texture bound on unit 0.
        /// </summary>
        protected void SetFilters(int wrap)
        {
            SetParameteri(Gl.GL_TEXTURE_MIN_FILTER, Gl.GL_LINEAR);
            SetParameteri(Gl.GL_TEXTURE_MAG_FILTER, Gl.GL_LINEAR);
            SetParameteri(Gl.GL_TEXTURE_WRAP_S, wrap);
            SetParameteri(Gl.GL_TEXTURE_WRAP_T, wrap);
        }

        public override void Release()
        {
            if (id != 0)
                Gl.glDeleteTextures(1, ref id);
            id = 0;
        }
    }
}
