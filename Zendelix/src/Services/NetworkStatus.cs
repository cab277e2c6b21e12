/*
 * Connection states: not reachable, carrier data or Wi-Fi, numbered 0 to 2.
 */
namespace Zendelix.Services
{
    public enum NetworkStatus
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaWiFiNetwork
    }
}
