/*
 * A public exception marked Serializable, with the four standard constructors forwarding to
 * Exception. The protected constructor rebuilds an instance from SerializationInfo, and the type
 * adds no fields that would need restoring.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    [Serializable]
    public class InternetUnreachableException : Exception
    {
        public InternetUnreachableException()
        {
        }

        public InternetUnreachableException(string message) : base(message)
        {
        }

        public InternetUnreachableException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InternetUnreachableException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
