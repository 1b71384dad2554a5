/*
 * A public exception with only the base constructors. Unlike PermissionRequiredException it is not
 * generic, so it names no specific permission type and carries detail only in its message.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class GeoLocationPermisisonException : Exception
    {
        public GeoLocationPermisisonException()
        {
        }

        public GeoLocationPermisisonException(string message) : base(message)
        {
        }

        public GeoLocationPermisisonException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected GeoLocationPermisisonException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
