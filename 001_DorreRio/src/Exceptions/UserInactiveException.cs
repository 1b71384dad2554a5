/*
 * A public exception with only the forwarding constructors of Exception. It holds no extra data,
 * so a handler distinguishes it only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class UserInactiveException : Exception
    {
        public UserInactiveException()
        {
        }

        public UserInactiveException(string message) : base(message)
        {
        }

        public UserInactiveException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UserInactiveException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
