/*
 * Binds a UIItemSlot to index slot of a UIItemStorage. With storage unset the slot shows empty,
 * and Replace returns the given item.
 */
using UnityEngine;

/// <summary>
/// User storage inventory slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	public int slot = 0;

	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item) { return (storage != null) ? storage.Replace(slot, item) : item; }
}
