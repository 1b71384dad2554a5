/*
 * A public exception with the four standard constructors forwarding to Exception. It adds no
 * state, so handlers distinguish it only by its type.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class UserBannedException : Exception
    {
        public UserBannedException()
        {
        }

        public UserBannedException(string message) : base(message)
        {
        }

        public UserBannedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected UserBannedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
