/*
 * Names nine HTTP verbs, numbered implicitly from zero with Get as 0.
 */
namespace DorreRio.Enums
{
    public enum HttpMethod
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Connect,
        Options,
        Trace,
        Patch
    }
}
