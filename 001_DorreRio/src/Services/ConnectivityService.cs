/*
 * Reports from Xamarin.Essentials whether any connection profile is WiFi and whether network
 * access reaches the internet.
 */
using System.Linq;
using Xamarin.Essentials;

namespace DorreRio.Services;

public static class ConnectivityService
{
    public static bool HasWifiConnected =>
        Connectivity.ConnectionProfiles.Any(p => p == ConnectionProfile.WiFi);

    public static bool HasInternetAccess =>
        Connectivity.NetworkAccess == NetworkAccess.Internet;
}
