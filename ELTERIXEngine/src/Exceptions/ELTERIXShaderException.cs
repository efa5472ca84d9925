/*
 * An exception type that carries only a message and adds no behavior.
 */
using System;

namespace ELTERIX.Engine.Exceptions
{
    class ELTERIXShaderException: Exception
    {
        public ELTERIXShaderException(String message)
            : base(message)
        {}
    }
}
