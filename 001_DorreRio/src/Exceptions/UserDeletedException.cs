/*
 * A public exception that adds nothing to Exception. Each constructor passes the message, the
 * inner exception or the serialization data straight to the base.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class UserDeletedException : Exception
    {
        public UserDeletedException()
        {
        }

        public UserDeletedException(string message) : base(message)
        {
        }

        public UserDeletedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UserDeletedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
