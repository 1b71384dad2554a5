// Stand-in for the Microsoft.AppCenter package: the telemetry service is not reachable here, so Start only notes the call.
using System;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static void Start(string appSecret, params Type[] services)
        {
            Trace.WriteLine("AppCenter: started with " + string.Join(", ", (services ?? Type.EmptyTypes).Select(s => s.Name)));
        }
    }
}
