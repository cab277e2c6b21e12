/*
 * Chord editor color schemes; Color is 1 and Green is 2, so 0 matches no member.
 */
namespace Zendelix.Services
{
    public enum ChordEditorScheme
    {
        Color = 1,
        Green
    }
}
