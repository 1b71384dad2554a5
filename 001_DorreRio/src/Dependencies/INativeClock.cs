/*
 * Exposes ElapsedRealtime as a read-only long property for platform code to supply.
 */
namespace DorreRio.Dependencies
{
    public interface INativeClock
    {
        long ElapsedRealtime { get; }
    }
}
