/*
 * A public exception that can carry an integer StatusCode alongside its message. Only the
 * (message, statusCode) constructor sets that code, so the other constructors leave it at 0.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException()
        {
        }

        public InvalidCredentialsException(string message) : base(message)
        {
        }

        /// <summary>
        /// For example, new InvalidCredentialsException("Denied", 5) has Message "Denied" and
        /// StatusCode 5.
        /// </summary>
        public InvalidCredentialsException(string message, int statusCode) : base(message)
        {
            StatusCode = statusCode;
        }

        public InvalidCredentialsException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected InvalidCredentialsException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public int StatusCode { get; set; }
    }
}
