/*
 * Color modes: Value (0) or Clear (1).
 */
namespace Zendelix.UI
{
    public enum ColorMode
    {
        Value,
        Clear
    }
}
