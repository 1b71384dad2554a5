/*
 * A public exception with no members of its own. Its four constructors pass the message, the inner
 * exception or the serialization data to Exception, so its type alone sets it apart from
 * ServerDateTimeInvalidException.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class ServerDateTimeOutOfOffsetException : Exception
    {
        public ServerDateTimeOutOfOffsetException()
        {
        }

        public ServerDateTimeOutOfOffsetException(string message) : base(message)
        {
        }

        public ServerDateTimeOutOfOffsetException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServerDateTimeOutOfOffsetException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
