namespace Zendelix.Controls
{
    public enum LoadingOverlayType
    {
        Default,
        Highlight,
        Counter
    }
}
