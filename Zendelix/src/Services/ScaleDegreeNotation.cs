/*
 * Scale degree styles: Roman (0) or NashvilleNumber (1).
 */
namespace Zendelix.Services
{
    public enum ScaleDegreeNotation
    {
        Roman,
        NashvilleNumber
    }
}
