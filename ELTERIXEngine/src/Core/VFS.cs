/*
 * Mounts directories and archives into one PhysFS search path and reads whole files from it by
 * relative path. AddToSearchPath starts PhysFS on its first call, so a mount has to come before
 * any LoadBinary or LoadText. LoadText only decodes, as UTF-8, the bytes that LoadBinary returns.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using ELTERIX.Engine.Exceptions;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// Virtual file system over PhysFS: directories and zip archives such as data.pack are mounted
    /// and their files read by relative path.
    /// </summary>
    public class VFS
    {
        private const string DLL = "physfs.dll";

        [DllImport(DLL)] private static extern int PHYSFS_isInit();
        [DllImport(DLL)] private static extern int PHYSFS_init(string argv0);
        [DllImport(DLL)] private static extern int PHYSFS_addToSearchPath(string newDir, int appendToPath);
        [DllImport(DLL)] private static extern IntPtr PHYSFS_openRead(string filename);
        [DllImport(DLL)] private static extern long PHYSFS_fileLength(IntPtr handle);
        [DllImport(DLL)] private static extern long PHYSFS_readBytes(IntPtr handle, byte[] buffer, ulong len);
        [DllImport(DLL)] private static extern int PHYSFS_close(IntPtr handle);

        public void AddToSearchPath(string path)
        {
            if (PHYSFS_isInit() == 0)
                PHYSFS_init(null);
            // The 1 appends the mount after the earlier ones, so when a name exists in several
            // mounts, the one mounted first is read.
            if (PHYSFS_addToSearchPath(Path.GetFullPath(path), 1) == 0)
                throw new ELTERIXException("Can't add to search path: " + path);
        }

        public byte[] LoadBinary(string path)
        {
            IntPtr file = PHYSFS_openRead(path);
            if (file == IntPtr.Zero)
                throw new ELTERIXException("File not found: " + path);
            // The array is sized from the file's length when it is opened, and the whole file is
            // read in one call; an empty file gives an empty array.
            byte[] data = new byte[PHYSFS_fileLength(file)];
            PHYSFS_readBytes(file, data, (ulong)data.Length);
            PHYSFS_close(file);
            return data;
        }

        public string LoadText(string path)
        {
            return Encoding.UTF8.GetString(LoadBinary(path));
        }
    }
}
