/*
 * Reachability service with a public static host name set in the static constructor, a static
 * NetworkReachability instance and a get-only IsInternetAvailable property. OnChange takes
 * reachability flags.
 */
using SystemConfiguration;

namespace Zendelix.Services
{
    public sealed class NetworkService : INetworkService
    {
        public static string HostName;

        private static NetworkReachability remoteHostReachability;

        public bool IsInternetAvailable
        {
            get;
        }
        static NetworkService()
        {
            NetworkService.HostName = "google.com";
        }

        private static void OnChange(NetworkReachabilityFlags flags)
        {
        }
    }
}
