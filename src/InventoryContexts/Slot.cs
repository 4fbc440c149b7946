/*
 * Three slot values, numbered 0 to 2 in declaration order.
 */
namespace InventoryContexts
{
    public enum Slot
    {
        Shoulders,
        Bracers,
        Boots,
    }
}
