/*
 * On Start, rolls a game item for each resolvable ID in itemIDs and equips it on this object's
 * InvEquipment, adding that component if it is missing.
 */
using UnityEngine;

/// <summary>
/// Example script equips the list of items provided by itemIDs on start.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			var equipment = GetComponent<InvEquipment>();
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Random.Range(0, q) with ints excludes q, so the quality cast is 0 through 11.
			int q = 12;
			var count = itemIDs.Length;

			for (int i = 0; i < count; ++i)
			{
				var id = itemIDs[i];
				var baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					var gameItem = new InvGameItem(id, baseItem);
					gameItem.quality = (InvGameItem.Quality)Random.Range(0, q);
					gameItem.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(gameItem);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Runs even when itemIDs is empty, so this component only ever acts once.
		Destroy(this);
	}
}
