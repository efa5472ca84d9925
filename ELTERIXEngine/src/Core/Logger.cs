using System;

namespace ELTERIX.Engine.Core
{
    /// <summary>
    /// Writes one line per message to the console: time, level, the source's type and the message.
    /// </summary>
    public class Logger
    {
        public enum LogLevel { INFO, WARNING, ERROR }

        public void Write(object source, LogLevel level, string message)
        {
            Console.WriteLine("{0:HH:mm:ss.fff} [{1}] {2}: {3}", DateTime.Now, level, source.GetType().Name, message);
        }
    }
}
