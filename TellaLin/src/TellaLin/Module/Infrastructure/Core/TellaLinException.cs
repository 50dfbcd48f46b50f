/*
 * Base exception for the application's errors, with a message constructor and the protected
 * serialization constructor that a [Serializable] exception needs for deserialization.
 */
using System;
using System.Runtime.Serialization;

namespace TellaLin.Module.Infrastructure.Core
{
    [Serializable]
    public class TellaLinException : Exception
    {
        public TellaLinException(string message)
            : base(message)
        {
        }

        protected TellaLinException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
