/*
 * A public exception that records the API Uri it concerns. Every public constructor takes that Uri
 * and stores it in Api, which can also be changed afterwards. A null Uri is stored as given.
 */
using System;
using System.Runtime.Serialization;

namespace DorreRio.Exceptions
{
    public class InvalidResponseException : Exception
    {
        public InvalidResponseException(Uri api)
        {
            Api = api;
        }

        public InvalidResponseException(Uri api, string message) : base(message)
        {
            Api = api;
        }

        public InvalidResponseException(Uri api, string message, Exception innerException) : base(message, innerException)
        {
            Api = api;
        }

        protected InvalidResponseException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public Uri Api { get; set; }
    }
}
