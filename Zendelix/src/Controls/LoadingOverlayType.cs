/*
 * Loading overlay variants; Default is 0 and Counter is 1.
 */
namespace Zendelix.Controls
{
    public enum LoadingOverlayType
    {
        Default,
        Counter
    }
}
