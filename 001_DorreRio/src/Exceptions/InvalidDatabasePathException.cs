/*
 * An internal exception marked Serializable, visible only inside this assembly. Its constructors
 * forward to Exception, and the protected one rebuilds an instance from serialization data.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    [Serializable]
    internal class InvalidDatabasePathException : Exception
    {
        public InvalidDatabasePathException()
        {
        }

        public InvalidDatabasePathException(string message) : base(message)
        {
        }

        public InvalidDatabasePathException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidDatabasePathException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
