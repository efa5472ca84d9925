using System;

namespace ELTERIX.Engine.Exceptions
{
    /// <summary>
    /// Raised when a script fails to compile; the message lists each error's line and column.
    /// </summary>
    public class ELTERIXScriptingException : Exception
    {
        public ELTERIXScriptingException(String message)
            : base(message)
        {}
    }
}
