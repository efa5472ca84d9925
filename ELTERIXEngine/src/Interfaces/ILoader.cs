using System.Collections.Generic;

namespace ELTERIX.Engine.Interfaces
{
    /// <summary>
    /// Implemented by the client assembly's Demo.Loader, which Kernel.StartUp creates and runs.
    /// </summary>
    public interface ILoader
    {
        void Load();
        string GetName();
        short GetCompatibleEngineVersion();
        List<string> GetResourceDirectories();
    }
}
