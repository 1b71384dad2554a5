/*
 * An internal exception that stores a Type in its read-only ServiceType. Both constructors require
 * that Type, and one of them also takes a message.
 */
using System;

namespace DorreRio.Exceptions
{
    internal class JsonDeserializeException : Exception
    {
        public JsonDeserializeException(Type serviceType)
        {
            ServiceType = serviceType;
        }

        public JsonDeserializeException(string message, Type serviceType) : base(message)
        {
            ServiceType = serviceType;
        }

        public Type ServiceType { get; }
    }
}
