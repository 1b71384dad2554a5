/*
 * A public exception that adds no members. Its constructors hand the message, the inner exception
 * or the serialization info directly to Exception, so handlers recognise it only as
 * DatebaseUpdateException.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class DatebaseUpdateException : Exception
    {
        public DatebaseUpdateException()
        {
        }

        public DatebaseUpdateException(string message) : base(message)
        {
        }

        public DatebaseUpdateException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DatebaseUpdateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
