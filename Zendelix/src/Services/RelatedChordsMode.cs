/*
 * Related-chord options; Off is 0, the enum's default value.
 */
namespace Zendelix.Services
{
    public enum RelatedChordsMode
    {
        Off,
        PrimaryRelated,
        PrimaryChordType
    }
}
