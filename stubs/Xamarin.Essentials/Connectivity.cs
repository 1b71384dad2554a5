// Stand-in for the Xamarin.Essentials package: network state, read from this machine's
// interfaces. Setting the environment variable DORRERIO_NETWORK=none reports no network (for
// tests that simulate being offline).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Essentials also has Unknown and ConstrainedInternet, so None is the zero value here.
    /// ConnectionProfile likewise lacks Unknown, Bluetooth and Cellular.
    /// </summary>
    public enum NetworkAccess
    {
        None,
        Local,
        Internet
    }

    public enum ConnectionProfile
    {
        Ethernet,
        WiFi
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess
        {
            get
            {
                if (IsSimulatedOffline)
                {
                    return NetworkAccess.None;
                }
                var interfaces = NetworkInterface.GetAllNetworkInterfaces();
                // Any non-loopback interface that is up counts as Internet, with no check that the
                // internet can be reached.
                if (interfaces.Any(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.OperationalStatus == OperationalStatus.Up))
                {
                    return NetworkAccess.Internet;
                }
                return interfaces.Any(n => n.NetworkInterfaceType == NetworkInterfaceType.Loopback && n.OperationalStatus != OperationalStatus.Down)
                    ? NetworkAccess.Local
                    : NetworkAccess.None;
            }
        }

        public static IEnumerable<ConnectionProfile> ConnectionProfiles
        {
            get
            {
                if (IsSimulatedOffline)
                {
                    return Enumerable.Empty<ConnectionProfile>();
                }
                var profiles = new HashSet<ConnectionProfile>();
                foreach (var n in NetworkInterface.GetAllNetworkInterfaces().Where(n => n.OperationalStatus == OperationalStatus.Up))
                {
                    if (n.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                    {
                        profiles.Add(ConnectionProfile.WiFi);
                    }
                    else if (n.NetworkInterfaceType == NetworkInterfaceType.Ethernet || n.NetworkInterfaceType == NetworkInterfaceType.GigabitEthernet)
                    {
                        profiles.Add(ConnectionProfile.Ethernet);
                    }
                }
                return profiles;
            }
        }

        private static bool IsSimulatedOffline =>
            string.Equals(Environment.GetEnvironmentVariable("DORRERIO_NETWORK"), "none", StringComparison.OrdinalIgnoreCase);
    }
}
