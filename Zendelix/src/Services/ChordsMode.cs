/*
 * Chord display modes: None (0), Guitar or Piano.
 */
namespace Zendelix.Services
{
    public enum ChordsMode
    {
        None,
        Guitar,
        Piano
    }
}
