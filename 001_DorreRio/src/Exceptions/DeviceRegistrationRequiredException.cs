/*
 * A public exception whose four constructors forward to the matching overloads of Exception. It
 * has no extra properties, so any detail has to travel in the message or in an inner exception.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class DeviceRegistrationRequiredException : Exception
    {
        public DeviceRegistrationRequiredException()
        {
        }

        public DeviceRegistrationRequiredException(string message) : base(message)
        {
        }

        public DeviceRegistrationRequiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected DeviceRegistrationRequiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
