/*
 * Loads a cube map from a text file listing six image paths separated by '|'. Each image is
 * decoded with DevIL and handed to Create as face 0 to 5, then the texture is unbound and base
 * loading runs.
 */
using System;
using Tao.DevIl;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Resources.Importer
{
    public class ImportCubeMap : TextureCubeMap
    {
        public ImportCubeMap() { }
        public override void Load()
        {
            // Create texture
            int id;
            String source = Kernel.Vfs.LoadText(Path).Trim();
            String[] lines = source.Split('|');

            for (int i = 0; i < 6; i++)
            {
                byte[] bytes = Kernel.Vfs.LoadBinary(lines[i]);

                // Generate IL image
                Il.ilGenImages(1, out id);
                Il.ilActiveMipmap(0);
                Il.ilBindImage(id);

                // Read texture
                if (Il.ilLoadL(Il.ilTypeFromExt(lines[i]), bytes, bytes.Length) == true)
                {
                    // Create opengl texture
                    Create(i, Il.ilGetInteger(Il.IL_IMAGE_WIDTH),
                        Il.ilGetInteger(Il.IL_IMAGE_HEIGHT),
                        Il.ilGetInteger(Il.IL_IMAGE_FORMAT),
                        Il.ilGetInteger(Il.IL_IMAGE_BPP), Il.ilGetData());
                }

                // Cleanup
                Il.ilDeleteImages(1, ref id);
            }
            Unbind();
            base.Load();
        }
    }
}
