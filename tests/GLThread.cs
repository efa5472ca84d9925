/*
 * Queues each test body onto one background thread and blocks the caller until it ends, so all GL
 * calls and the Kernel start-up happen on that one thread. Parallel runs are off because the tests
 * share the Kernel's static state and this queue.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading;
using Tao.OpenGl;
using Xunit;
using ELTERIX.Engine.Core;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ELTERIX.Tests
{
    /// <summary>
    /// Runs all GL work of the tests on one thread, in the run folder, with the Kernel started once.
    /// </summary>
    public static class GLThread
    {
        private static BlockingCollection<Action> work = new BlockingCollection<Action>();

        static GLThread()
        {
            Thread thread = new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            });
            // A background thread does not keep the process alive once the tests end.
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(Action test)
        {
            Exception error = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                work.Add(() =>
                {
                    try
                    {
                        // Relative names such as Demo.dll resolve in the output folder, whatever
                        // an earlier test set.
                        Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
                        if (!Kernel.started)
                            Kernel.StartUp("Demo.dll");
                        test();
                    }
                    catch (Exception e) { error = e; }
                    // Set outside the try so the caller wakes even when the body throws; error is
                    // read only after WaitOne.
                    done.Set();
                });
                done.WaitOne();
            }
            // Wrapping keeps the worker's exception, with its stack, as the inner exception.
            if (error != null)
                throw new Exception(error.Message, error);
        }

        /// <summary>
        /// The RGBA of a pixel of the framebuffer bound now.
        /// </summary>
        public static float[] Pixel(int x, int y)
        {
            float[] rgba = new float[4];
            // GL counts y from the bottom row.
            Gl.glReadPixels(x, y, 1, 1, Gl.GL_RGBA, Gl.GL_FLOAT, rgba);
            return rgba;
        }
    }
}
