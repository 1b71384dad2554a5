/*
 * A generic exception closed over a Xamarin.Essentials permission class. The type parameter must
 * derive from BasePermission and have a parameterless constructor. Each permission therefore
 * yields a distinct exception type, which a catch clause can target on its own.
 */
using System;
using System.Runtime.Serialization;

using static Xamarin.Essentials.Permissions;

namespace DorreRio.Exceptions
{
    public class PermissionRequiredException<TPermission> : Exception
        where TPermission : BasePermission, new()
    {
        public PermissionRequiredException()
        {
        }

        public PermissionRequiredException(string message) : base(message)
        {
        }

        public PermissionRequiredException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected PermissionRequiredException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
