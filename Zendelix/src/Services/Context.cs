using UIKit;

namespace Zendelix.Services
{
    /// <summary>
    /// UI context handed to commands, presenters and toasts.
    /// </summary>
    public sealed class Context
    {
        public MetricUtils MetricUtils { get; } = new MetricUtils();
    }

    public sealed class MetricUtils
    {
        public nfloat ScreenWidth
        {
            get { return UIScreen.MainScreen.Bounds.Width; }
        }
    }
}
