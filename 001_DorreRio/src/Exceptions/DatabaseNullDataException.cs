/*
 * A public exception carrying nothing beyond Exception's message and inner exception. Each
 * constructor forwards its arguments to the base unchanged, so handlers distinguish it only by
 * type.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class DatabaseNullDataException : Exception
    {
        public DatabaseNullDataException()
        {
        }

        public DatabaseNullDataException(string message) : base(message)
        {
        }

        public DatabaseNullDataException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DatabaseNullDataException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
