/*
 * Writes a throwaway data folder with one file per resource kind, adds it to the search path and
 * checks that ResourceManager loads each kind, caches it by path, takes a resource added by hand
 * and reports a failed shader compile with its path. The folder is made before GLThread.Run since
 * that needs only file I/O.
 */
using System;
using System.IO;
using Tao.OpenGl;
using Xunit;
using ELTERIX.Engine.Core;
using ELTERIX.Engine.Exceptions;
using ELTERIX.Engine.Graphics;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Resources;

namespace ELTERIX.Tests
{
    public class ResourceTests
    {
        /// <summary>
        /// Vertex part shared by the shader files below, each of which adds a fragment main after
        /// the //fragment line.
        /// </summary>
        private const string Vertex = "void main() { gl_Position = ftransform(); }\n//fragment\n";

        private static string MakeDataFolder()
        {
            // A new GUID per call keeps the folder unique.
            string dir = Path.Combine(Path.GetTempPath(), "elterix-" + Guid.NewGuid().ToString("N"));
            // Needs the engine's particle.png under ../ELTERIX/data/textures relative to the
            // output folder.
            string image = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../ELTERIX/data/textures/particle.png");
            Directory.CreateDirectory(Path.Combine(dir, "t"));
            File.Copy(image, Path.Combine(dir, "t/a.png"));
            // PNG data under a .1dtexture name, expected below to load as a Texture1d.
            File.Copy(image, Path.Combine(dir, "t/line.1dtexture"));
            // Six face paths joined by | on one line.
            File.WriteAllText(Path.Combine(dir, "t/sky.cubemap"), string.Join("|", new[] { "t/a.png", "t/a.png", "t/a.png", "t/a.png", "t/a.png", "t/a.png" }) + "\n");
            // TEST_VALUE is not declared in the source; the Define below supplies it as 0.5 before
            // the load.
            File.WriteAllText(Path.Combine(dir, "t/def.shader"), Vertex + "void main() { gl_FragColor = vec4(TEST_VALUE); }\n");
            // The undeclared name makes this compile fail.
            File.WriteAllText(Path.Combine(dir, "t/bad.shader"), Vertex + "void main() { gl_FragColor = nothing; }\n");
            // One triangle, its face giving 1-based position/texcoord/normal indices.
            File.WriteAllText(Path.Combine(dir, "t/tri.obj"), "v  0 0 0\nv  1 0 0\nv  0 1 0\nvt  0 0\nvt  1 0\nvt  0 1\nvn  0 0 1\nf 1/1/1 2/2/1 3/3/1\n");
            // Counts first, then 0-based face indices.
            File.WriteAllText(Path.Combine(dir, "t/tri.mesh"), "bones 0\nvertices 3\nfaces 1\nv 0 0 0\nv 1 0 0\nv 0 1 0\nf 0 1 2\nn 0 0 1\nt 0 0\nt 1 0\nt 0 1\n");
            return dir;
        }

        [Fact]
        public void ResourceManagerLoadsEachKindOnceThenReturnsTheCachedOne()
        {
            string dir = MakeDataFolder();
            GLThread.Run(() =>
            {
                Kernel.Vfs.AddToSearchPath(dir);
                Kernel.ShaderManager.Define("TEST_VALUE", 0.5);
                ResourceManager resources = Kernel.ResourceManager;
                foreach (string path in new[] { "t/a.png", "t/line.1dtexture", "t/sky.cubemap", "t/def.shader", "t/tri.obj", "t/tri.mesh" })
                {
                    Resource resource = resources.Get(path);
                    // Each path must load at once, give the same object on a second Get and count
                    // as existing.
                    Assert.True(resource.IsLoaded, path);
                    Assert.Same(resource, resources.Get(path));
                    Assert.True(resources.Exists(path));
                }
                Assert.IsAssignableFrom<Texture1d>(resources.Get("t/line.1dtexture"));
                Assert.IsAssignableFrom<TextureCubeMap>(resources.Get("t/sky.cubemap"));
                Assert.IsAssignableFrom<Shader>(resources.Get("t/def.shader"));
                Assert.Equal(3, ((Mesh)resources.Get("t/tri.obj")).Faces.Count);
                Assert.Equal(3, ((Mesh)resources.Get("t/tri.mesh")).Vertices.Length);

                ((Texture2d)resources.Get("t/a.png")).Bind();
                int width;
                Gl.glGetTexLevelParameteriv(Gl.GL_TEXTURE_2D, 0, Gl.GL_TEXTURE_WIDTH, out width);
                // 8 is the width of the copied particle.png.
                Assert.Equal(8, width);

                Texture2d own = new Texture2d();
                own.Path = "virtual/own";
                // A resource made in code and registered under its own path must come back from
                // Get and show in GetAll.
                resources.AddResource(own);
                Assert.Same(own, resources.Get("virtual/own"));
                Assert.Contains("virtual/own", resources.GetAll());

                // The failed compile must surface as ELTERIXShaderException naming the file.
                ELTERIXShaderException e = Assert.Throws<ELTERIXShaderException>(() => resources.Get("t/bad.shader"));
                Assert.Contains("t/bad.shader", e.Message);
            });
        }
    }
}
