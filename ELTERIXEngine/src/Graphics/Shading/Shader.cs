/*
 * Wraps a GL program name, filled in by a subclass such as ImportShader, with binding, uniform
 * setters and deletion. Each setter looks the uniform location up by name on every call and writes
 * to whichever program GL has current, so Bind must come before any setter.
 */
using Tao.OpenGl;
using ELTERIX.Engine.Resources;

namespace ELTERIX.Engine.Graphics.Shading
{
    /// <summary>
    /// A linked GLSL program. The setters act on the bound program; a name the program does not use
    /// is ignored.
    /// </summary>
    public class Shader : Resource
    {
        /// <summary>
        /// Zero until a subclass links a program, and zero again after Release.
        /// </summary>
        protected int program;

        public void Bind()
        {
            Gl.glUseProgram(program);
        }
        public void Unbind()
        {
            Gl.glUseProgram(0);
        }

        /// <summary>
        /// Queried on every call, with no caching; gives -1 for a name the linked program lacks or
        /// dropped as inactive.
        /// </summary>
        private int Location(string name)
        {
            return Gl.glGetUniformLocation(program, name);
        }

        public void setUniform1i(string name, int v) { Gl.glUniform1i(Location(name), v); }
        public void setUniform1f(string name, float v) { Gl.glUniform1f(Location(name), v); }
        public void setUniform2f(string name, float x, float y) { Gl.glUniform2f(Location(name), x, y); }
        public void setUniform3f(string name, float x, float y, float z) { Gl.glUniform3f(Location(name), x, y, z); }
        public void setUniform4f(string name, float x, float y, float z, float w) { Gl.glUniform4f(Location(name), x, y, z, w); }
        public void setUniform3fv(string name, int count, float[] values) { Gl.glUniform3fv(Location(name), count, values); }
        public void setUniform4fv(string name, int count, float[] values) { Gl.glUniform4fv(Location(name), count, values); }
        /// <summary>
        /// Uploads one matrix of 16 floats; pass transpose true for a row-major array such as
        /// Matrix4.m, false for the column-major array from Matrix4.Data().
        /// </summary>
        public void setUniformMatrix4f(string name, bool transpose, float[] values)
        {
            Gl.glUniformMatrix4fv(Location(name), 1, transpose, values);
        }
        /// <summary>
        /// A sampler takes the texture unit index, e.g. 2 for GL_TEXTURE2, not the texture's name.
        /// </summary>
        public void setTextureSampler(string name, int unit)
        {
            setUniform1i(name, unit);
        }

        public override void Release()
        {
            // The check and the reset make a second Release do nothing.
            if (program != 0)
                Gl.glDeleteProgram(program);
            program = 0;
        }
    }
}
