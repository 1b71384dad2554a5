/*
 * An exception that adds no state of its own. Its four constructors pass the message, the inner
 * exception or the serialization data straight to Exception, so callers can tell it apart only by
 * its type.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class AuthenticationDenyException : Exception
    {
        public AuthenticationDenyException()
        {
        }

        public AuthenticationDenyException(string message) : base(message)
        {
        }

        public AuthenticationDenyException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected AuthenticationDenyException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
