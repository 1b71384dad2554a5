/*
 * Tags a field with one string, set by the constructor and read through Api.
 */
using System;
namespace DorreRio.Helpers
{
    [AttributeUsage(AttributeTargets.Field)]
    public class ApiAttribute : Attribute
    {
        public ApiAttribute(string api)
        {
            Api = api;
        }
        public string Api { get; private set; }
    }
}
