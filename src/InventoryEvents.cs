/// <summary>
/// Inventory event keys for using an item or a missile.
/// </summary>
public enum InventoryEvents
{
	UseInventory,
	UseMissile,
}
