using System;

namespace DorreRio.Exceptions
{
    public class MappingException : Exception
    {
        /// <summary>
        /// Message is built from the two types, e.g. "Unable to Map A -&gt; B".
        /// </summary>
        public MappingException(Type source, Type destination, Exception innerException)
            : base(string.Format("Unable to Map {0} -> {1}", source, destination), innerException)
        {
            SourceType = source;
            DestinationType = destination;
            InnerException = innerException;
            Message = string.Format("Unable to Map {0} -> {1}", source, destination);
        }

        public Type SourceType { get; }
        public Type DestinationType { get; }
        /// <summary>
        /// These new members hide the base ones; the base members hold the same values,
        /// so code reading through an Exception reference sees this message and inner exception.
        /// </summary>
        public new Exception InnerException { get; }
        public new string Message { get; }
    }
}
