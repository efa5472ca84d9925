/*
 * Central static registry for the engine's subsystems: each is held in a static field and built by
 * its getter the first time it is read. StartUp brings the engine up in a fixed order. It loads
 * the native libraries, initialises DevIL, creates the client assembly's loader and registers its
 * resource directories. It then parses the engine configuration, starts the components and finally
 * runs the client's own Load. ShutDown stops the components with effects first and the secure
 * loader last, and clears several fields so later reads build fresh instances.
 */
using System;
using System.Windows.Forms;
using ELTERIX.Engine;
using ELTERIX.Engine.Effects;
using ELTERIX.Engine.Audio;
using Tao.DevIl;
using ELTERIX.Engine.Resources;
using ELTERIX.Engine.Interfaces;
using System.Reflection;
using ELTERIX.Engine.Graphics.Shading;
using ELTERIX.Engine.Graphics.Texturing;
using ELTERIX.Engine.Graphics;

namespace ELTERIX.Engine.Core
{
    public class Kernel
    {
        /// <summary>
        /// Set to true only at the very end of StartUp, after the client loader has run, and back
        /// to false in ShutDown.
        /// </summary>
        public static Boolean started = false;
        /// <summary>
        /// Recorded at the top of StartUp and read by getRunDuration for the final shutdown log
        /// line.
        /// </summary>
        private static DateTime startUpTime;

        private static SecureLoader secureLoader = null;
        private static MusicPlayer mPlayer = null;
        private static VariableHolder sysVars = null;
        private static VFS vfs = null;
        private static Logger logger = null;
        private static Renderer renderer = null;
        private static EffectManager effectManager = null;
        private static ResourceManager resourceManager = null;
        private static ShaderManager shaderManager = null;
        private static ScriptingEngine scriptingEngine = null;

        /// <summary>
        /// Created on first read and the same instance returned afterwards until its field is set
        /// back to null; every getter below follows this pattern.
        /// </summary>
        public static ScriptingEngine ScriptingEngine
        {
            get
            {
                if (scriptingEngine == null)
                {
                    scriptingEngine = new ScriptingEngine();
                }
                return scriptingEngine;
            }
        }

        public static MusicPlayer MusicPlayer
        {
            get
            {
                if (mPlayer == null)
                {
                    mPlayer = new MusicPlayer();
                }
                return mPlayer;
            }
        }

        public static VariableHolder SystemVariables
        {
            get
            {
                if (sysVars == null)
                {
                    sysVars = new VariableHolder();
                }
                return sysVars;
            }
        }

        public static VFS Vfs
        {
            get
            {
                if (vfs == null)
                {
                    vfs = new VFS();
                }
                return vfs;
            }
        }

        public static Logger Logger
        {
            get
            {
                if (logger == null)
                {
                    logger = new Logger();
                }
                return logger;
            }
        }

        /// <summary>
        /// Unlike the other components this one can be replaced through the setter, and ShutDown
        /// stops it without clearing the field.
        /// </summary>
        public static Renderer Renderer
        {
            get
            {
                if (renderer == null)
                {
                    renderer = new Renderer();
                }
                return renderer;
            }
            set
            {
                renderer = value;
            }
        }        

        public static EffectManager EffectManager
        {
            get
            {
                if (effectManager == null)
                {
                    effectManager = new EffectManager();
                }
                return effectManager;
            }
        }

        public static ResourceManager ResourceManager
        {
            get
            {
                if (resourceManager == null)
                {
                    resourceManager = new ResourceManager();
                }
                return resourceManager;
            }
        }

        public static SecureLoader SecureLoader
        {
            get
            {
                if (secureLoader == null)
                {
                    secureLoader = new SecureLoader();
                }
                return secureLoader;
            }
        }

        public static ShaderManager ShaderManager
        {
            get
            {
                if (shaderManager == null)
                {
                    shaderManager = new ShaderManager();
                }
                return shaderManager;
            }
        }        
        
        /// <summary>
        /// Formats the time since StartUp as two-digit hours, minutes and seconds, e.g. 1 h 5 min 7
        /// s gives "01:05:07"; whole days are not part of the output.
        /// </summary>
        private static string getRunDuration()
        {
            TimeSpan ts = DateTime.Now.Subtract(startUpTime);
            return String.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
        }
        /// <summary>
        /// Starts the Kernel
        /// </summary>
        public static void StartUp(string clientAssemblyName)
        {
            startUpTime = DateTime.Now;

            // Every log call in this class passes a new Kernel instance as its first argument.
            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "Initializing...");
            // The secure loader is started before any LoadDLL call, and all the libraries are
            // passed to it before Il.ilInit runs below.
            Kernel.SecureLoader.StartUp();
            Kernel.SecureLoader.LoadDLL("System/PhysFS/zlib1.dll");
            Kernel.SecureLoader.LoadDLL("System/PhysFS/physfs.dll");
            Kernel.SecureLoader.LoadDLL("System/DevIL/DevIL.dll");
            Kernel.SecureLoader.LoadDLL("System/DevIL/ILU.dll");
            Kernel.SecureLoader.LoadDLL("System/DevIL/ILUT.dll");
            Kernel.SecureLoader.LoadDLL("System/Bass/bass.dll");
            Kernel.SecureLoader.LoadDLL("System/FreeType/freetype6.dll");

            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "Starting up third party libraries...");
            // Start up DevIL
            Il.ilInit();

            // Load host assembly
            Assembly ass = Assembly.LoadFrom(clientAssemblyName);
            // The client assembly must contain a type named Demo.Loader implementing ILoader; if
            // CreateInstance finds none it returns null and the loader calls below throw.
            ILoader loader = (ILoader)ass.CreateInstance("Demo.Loader");

            // Read resource directories
            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "Loading '" + loader.GetName() + "' (" + clientAssemblyName + ")...");
            // Directories are registered before anything is read, so they are in place when the
            // config file and later resources are loaded through the VFS.
            foreach (string directory in loader.GetResourceDirectories())
            {
                Kernel.Vfs.AddToSearchPath(directory);
            }
                       
            // Read engine configuration file
            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "Loading engine configuration...");
            // Parsed one entry per line before any component starts, so values such as
            // i_rendertarget_size, read by FBO's default constructor, are already set.
            Kernel.SystemVariables.ParseString(Kernel.Vfs.LoadText("config/engine.cfg"), '\n');

            // Start up components
            Kernel.Renderer.StartUp();
            Kernel.MusicPlayer.StartUp();
            Kernel.ResourceManager.StartUp();
            Kernel.ShaderManager.StartUp();
            Kernel.EffectManager.StartUp();

            // Call custom loader.
            loader.Load();

            // Set kernel to started state
            started = true;
        }

        /// <summary>
        /// Shuts down the Kernel
        /// </summary>
        public static void ShutDown()
        {
            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "Shutting down...");

            // Shut down components
            Kernel.EffectManager.ShutDown();
            Kernel.ShaderManager.ShutDown();
            Kernel.ResourceManager.ShutDown();
            Kernel.Renderer.ShutDown();
            Kernel.MusicPlayer.ShutDown();
            // The secure loader, started first, is shut down after all the components.
            Kernel.SecureLoader.ShutDown();

            // The next getter read creates a new, not yet started instance; logger, VFS, system
            // variables and scripting engine keep theirs.
            effectManager = null;
            shaderManager = null;
            resourceManager = null;
            mPlayer = null;
            secureLoader = null;

            // Set kernel to stopped state
            started = false;

            // Logged after started is cleared; the Logger is never shut down, so it still works
            // here.
            Kernel.Logger.Write(new Kernel(), Logger.LogLevel.INFO, "ELTERIX Engine finished. Total run time was " + getRunDuration());
        }
    }
}
