/*
 * Builds a GLSL program from one text file in the VFS. The text is split at the first //fragment
 * marker, and each half is compiled with ShaderManager's current defines prepended. The two
 * shaders are attached and linked, and Resource.Load then marks the shader loaded. A compile or
 * link failure throws with the path and GL's info log.
 */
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
            // Defines are read here, at compile time, so a later ShaderManager.Define does not
            // reach a shader already compiled.
            Gl.glShaderSource(shader, 1, new string[] { Kernel.ShaderManager.Defines + source }, null);
            Gl.glCompileShader(shader);
            int status, length;
            // The log is read whether or not compilation failed; its capacity caps how much GL
            // writes.
            StringBuilder log = new StringBuilder(4096);
            Gl.glGetShaderiv(shader, Gl.GL_COMPILE_STATUS, out status);
            Gl.glGetShaderInfoLog(shader, log.Capacity, out length, log);
            Check(status, log);
            return shader;
        }

        private void Check(int status, StringBuilder log)
        {
            if (status == 0)
                throw new ELTERIXShaderException(Path + ": " + log);
        }

        public override void Load()
        {
            // A count of 2 splits only at the first marker; the marker itself is dropped, and any
            // later occurrence stays in the fragment source.
            string[] parts = Kernel.Vfs.LoadText(Path).Split(new string[] { "//fragment" }, 2, StringSplitOptions.None);
            if (parts.Length < 2)
                throw new ELTERIXShaderException(Path + ": no //fragment line");
            // program is set before compiling, so after a compile exception Release still deletes
            // the created program.
            program = Gl.glCreateProgram();
            Gl.glAttachShader(program, Compile(Gl.GL_VERTEX_SHADER, parts[0]));
            Gl.glAttachShader(program, Compile(Gl.GL_FRAGMENT_SHADER, parts[1]));
            Gl.glLinkProgram(program);
            int status, length;
            StringBuilder log = new StringBuilder(4096);
            Gl.glGetProgramiv(program, Gl.GL_LINK_STATUS, out status);
            Gl.glGetProgramInfoLog(program, log.Capacity, out length, log);
            Check(status, log);
            // Reached only after the link check passes, so IsLoaded stays false on any failure.
            base.Load();
        }
    }
}
