using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// Loads the native libraries from the run folder before any wrapper calls them. Where a file
    /// is not there, the system's library that the .dll.config dllmaps name serves instead.
    /// </summary>
    public class SecureLoader
    {
        private const int RTLD_NOW = 2, RTLD_GLOBAL = 0x100;
        [DllImport("libdl.so.2")] private static extern IntPtr dlopen(string file, int mode);
        [DllImport("libdl.so.2")] private static extern int dlclose(IntPtr handle);

        private List<IntPtr> handles;

        public void StartUp()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");
            handles = new List<IntPtr>();
        }

        public void LoadDLL(string path)
        {
            IntPtr handle = File.Exists(path) ? dlopen(Path.GetFullPath(path), RTLD_NOW | RTLD_GLOBAL) : IntPtr.Zero;
            if (handle != IntPtr.Zero)
            {
                handles.Add(handle);
                Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Loaded " + path);
            }
            else
                Kernel.Logger.Write(this, Logger.LogLevel.INFO, path + " is not in the run folder; the system's library serves");
        }

        public void ShutDown()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down...");
            foreach (IntPtr handle in handles)
                dlclose(handle);
            handles.Clear();
        }
    }
}
