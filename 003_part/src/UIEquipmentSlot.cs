/*
 * Binds a UIItemSlot to one slot of an InvEquipment, and both reads and swaps go through
 * equipment.
 */
using UnityEngine;

/// <summary>
/// Inventory/Item slot linked to inventory.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem
	{
		get
		{
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment set, the item is handed back unchanged and nothing is stored.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
