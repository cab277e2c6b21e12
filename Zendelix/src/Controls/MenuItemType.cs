/*
 * Menu item categories; General is 0, and the rest follow in order.
 */
namespace Zendelix.Controls
{
    public enum MenuItemType
    {
        General,
        More,
        MoreFirst,
        Dispensable,
        Cell
    }
}
