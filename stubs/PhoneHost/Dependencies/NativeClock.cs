// Stand-in for the Android head's INativeClock (SystemClock.elapsedRealtime): the machine's
// milliseconds since boot.
using System;
using DorreRio.Dependencies;

namespace PhoneHost.Dependencies
{
    internal sealed class NativeClock : INativeClock
    {
        public long ElapsedRealtime => Environment.TickCount64;
    }
}
