using System.Collections.Generic;
using System.Text;
using ELTERIX.Engine.Core;

namespace ELTERIX.Engine.Graphics.Shading
{
    /// <summary>
    /// Holds the defines that every shader compiled after them starts with.
    /// </summary>
    public class ShaderManager
    {
        private Dictionary<string, string> defines = new Dictionary<string, string>();

        public void StartUp()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Initializing...");
        }

        public void ShutDown()
        {
            Kernel.Logger.Write(this, Logger.LogLevel.INFO, "Shutting down...");
        }

        public void Define(string name, object value)
        {
            defines[name] = value.ToString();
        }

        /// <summary>
        /// One "#define name value" line per define.
        /// </summary>
        public string Defines
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (KeyValuePair<string, string> define in defines)
                    text.Append("#define " + define.Key + " " + define.Value + "\n");
                return text.ToString();
            }
        }
    }
}
