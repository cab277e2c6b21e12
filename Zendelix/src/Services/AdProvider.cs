/*
 * Ad networks: MoPub is 0 and AdMob is 1.
 */
namespace Zendelix.Services
{
    public enum AdProvider
    {
        MoPub,
        AdMob
    }
}
