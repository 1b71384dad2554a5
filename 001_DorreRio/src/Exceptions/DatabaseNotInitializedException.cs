/*
 * An internal exception, so it is usable only inside this assembly. Its constructors forward to
 * Exception. It is marked Serializable, and its protected constructor is the one serialization
 * calls to rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    [Serializable]
    internal class DatabaseNotInitializedException : Exception
    {
        public DatabaseNotInitializedException()
        {
        }

        public DatabaseNotInitializedException(string message) : base(message)
        {
        }

        public DatabaseNotInitializedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DatabaseNotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
