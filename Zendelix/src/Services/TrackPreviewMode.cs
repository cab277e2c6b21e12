/*
 * Track preview modes: Realtime (0) or Midi (1).
 */
namespace Zendelix.Services
{
    public enum TrackPreviewMode
    {
        Realtime,
        Midi
    }
}
