/*
 * Engine error raised for failures such as a missing file or a path that cannot be mounted.
 */
using System;

namespace ELTERIX.Engine.Exceptions
{
    public class ELTERIXException : Exception
    {
        public ELTERIXException(String message)
            : base(message)
        {}
    }
}
