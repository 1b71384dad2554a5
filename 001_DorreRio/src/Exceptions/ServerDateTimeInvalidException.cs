/*
 * A public exception with the standard constructors, each forwarding to Exception. It adds no
 * properties, so a handler identifies it by type and reads any detail from its message.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class ServerDateTimeInvalidException : Exception
    {
        public ServerDateTimeInvalidException()
        {
        }

        public ServerDateTimeInvalidException(string message) : base(message)
        {
        }

        public ServerDateTimeInvalidException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServerDateTimeInvalidException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
