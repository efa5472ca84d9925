using ELTERIX.Engine.Core;

namespace ELTERIX
{
    /// <summary>
    /// The player: starts the Kernel with the client assembly (the first argument, else Demo.dll),
    /// runs the frame loop and shuts down.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Kernel.StartUp(args.Length > 0 ? args[0] : "Demo.dll");
            Kernel.Renderer.Run();
            Kernel.ShutDown();
        }
    }
}
