/*
 * Names the places where a popup ad can be shown; the start menu is the only one.
 */
namespace Zendelix.Services
{
    public enum PopupAdPlacement
    {
        StartMenu
    }
}
