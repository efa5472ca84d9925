using System;
using System.Text;
using Tao.OpenGl;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Graphics.Shading;

namespace ELTERIX.Engine.Resources.Importer
{
    /// <summary>
    /// A shader file holds the vertex shader, a line "//fragment", then the fragment shader. Both
    /// start with ShaderManager's defines.
    /// </summary>
    public class ImportShader : Shader
    {
        private int Compile(int type, string source)
        {
            int shader = Gl.glCreateShader(type);
            Gl.glShaderSource(shader, 1, new string[] { Kernel.ShaderManager.Defines + source }, null);
            Gl.glCompileShader(shader);
            int status;
            Gl.glGetShaderiv(shader, Gl.GL_COMPILE_STATUS, out status);
            if (status == 0)
            {
                StringBuilder log = new StringBuilder(4096);
                int length;
                Gl.glGetShaderInfoLog(shader, log.Capacity, out length, log);
                throw new ELTERIXShaderException(Path + ": " + log);
            }
            return shader;
        }

        public override void Load()
        {
            string[] parts = Kernel.Vfs.LoadText(Path).Split(new string[] { "//fragment" }, 2, StringSplitOptions.None);
            if (parts.Length < 2)
                throw new ELTERIXShaderException(Path + ": no //fragment line");
            program = Gl.glCreateProgram();
            Gl.glAttachShader(program, Compile(Gl.GL_VERTEX_SHADER, parts[0]));
            Gl.glAttachShader(program, Compile(Gl.GL_FRAGMENT_SHADER, parts[1]));
            Gl.glLinkProgram(program);
            int status;
            Gl.glGetProgramiv(program, Gl.GL_LINK_STATUS, out status);
            if (status == 0)
            {
                StringBuilder log = new StringBuilder(4096);
                int length;
                Gl.glGetProgramInfoLog(program, log.Capacity, out length, log);
                throw new ELTERIXShaderException(Path + ": " + log);
            }
            base.Load();
        }
    }
}
