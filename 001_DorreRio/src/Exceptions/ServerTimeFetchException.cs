/*
 * A public exception whose constructors forward unchanged to Exception. It has no extra fields, so
 * any underlying error travels as its inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class ServerTimeFetchException : Exception
    {
        public ServerTimeFetchException()
        {
        }

        public ServerTimeFetchException(string message) : base(message)
        {
        }

        public ServerTimeFetchException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ServerTimeFetchException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
