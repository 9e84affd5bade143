// Stand-ins for NGUI 2.x's inventory example classes (InvBaseItem, InvGameItem, InvDatabase,
// InvEquipment, UIItemStorage, UIItemSlot), which the game's own slot and equip scripts build on:
// items, the databases in the scene, and what is equipped or stored in each slot; a slot's click
// picks up or puts down an item; equipping puts the item's model on the slot's attachment points.
// Built with the game (Game.csproj), as Unity builds NGUI's scripts with the scripts beside them,
// since it calls the game's InvAttachmentPoint.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public Slot slot = Slot.None;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
	/// <summary>The model put on the attachment points of the item's slot.</summary>
	public GameObject attachment;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public readonly int itemID;
	public readonly InvBaseItem baseItem;
	public Quality quality;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi) { itemID = id; baseItem = bi; }
}

public class InvDatabase : MonoBehaviour
{
	public int databaseID;
	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The databases in the scene.</summary>
	public static InvDatabase[] list { get { return FindObjectsOfType<InvDatabase>(); } }

	/// <summary>The item of an ID: its high 16 bits name the database, its low 16 bits the index in its items; null when there is none.</summary>
	public static InvBaseItem FindByID(int id)
	{
		foreach (InvDatabase db in list)
			if (db.databaseID == id >> 16) return (id & 0xFFFF) < db.items.Count ? db.items[id & 0xFFFF] : null;
		return null;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	/// <summary>Puts the item in its own slot; returns what was there.</summary>
	public InvGameItem Equip(InvGameItem item) { return item == null || item.baseItem == null ? item : Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item (or nothing) in the slot, and its model (or none) on the slot's
	/// attachment points among the children; returns what was there.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvGameItem prev = GetItem(slot);
		if (item == null) equipped.Remove(slot); else equipped[slot] = item;
		foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
			if (point.slot == slot) point.Attach(item != null ? item.baseItem.attachment : null);
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot) { InvGameItem item; return equipped.TryGetValue(slot, out item) ? item : null; }
}

public class UIItemStorage : MonoBehaviour
{
	public List<InvGameItem> items = new List<InvGameItem>();

	public InvGameItem GetItem(int slot) { return slot >= 0 && slot < items.Count ? items[slot] : null; }

	/// <summary>Puts the item in the slot; returns what was there.</summary>
	public InvGameItem Replace(int slot, InvGameItem item)
	{
		if (slot < 0) return item;
		while (items.Count <= slot) items.Add(null);
		InvGameItem prev = items[slot];
		items[slot] = item;
		return prev;
	}
}

/// <summary>A slot that shows one item; the game's slots say where the item lives.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	/// <summary>The item a click picked up, carried to the next slot clicked.</summary>
	static InvGameItem mDraggedItem;

	/// <summary>A click picks up the slot's item, or puts the carried one in and picks up what was there.</summary>
	void OnClick() { if (mDraggedItem != null) mDraggedItem = Replace(mDraggedItem); else if (observedItem != null) mDraggedItem = Replace(null); }
}
