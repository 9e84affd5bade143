using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Click on the object to attach the item with a random one.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Samples only the first database, and the list index is used as the item ID.
		List<InvBaseItem> items = InvDatabase.list[0].items;
		// An empty list would make the indexing below throw.
		if (items.Count == 0) return;

		// Integer Random.Range excludes 12, giving qualities 0 to 11.
		int q = 12;

		var randomIndex = Random.Range(0, items.Count);
		var baseItem = items[randomIndex];
		var gameItem = new InvGameItem(randomIndex, baseItem);
		gameItem.quality = (InvGameItem.Quality)Random.Range(0, q);
		gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(gameItem);
	}
}
