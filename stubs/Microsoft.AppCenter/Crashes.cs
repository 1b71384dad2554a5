// Stand-in for the Microsoft.AppCenter.Crashes package: reported errors go to the trace/debug log instead of the service.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var text = "AppCenter.Crashes: " + exception;
            if (properties != null && properties.Count > 0)
            {
                text += Environment.NewLine + string.Join(Environment.NewLine, properties.Select(p => "  " + p.Key + " = " + p.Value));
            }
            Trace.WriteLine(text);
        }
    }
}
