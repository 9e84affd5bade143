using UnityEngine;

/// <summary>
/// This script must be attached to a child of the object you want to have equipment attach to.
/// For example given a player, this object should be a child of that player.
/// For example of how this can be used, see the Inventory 2 demo.
/// </summary>

[AddComponentMenu("NGUI/Examples/Item Attachment Point")]
public class InvAttachmentPoint : MonoBehaviour
{
	public InvBaseItem.Slot slot;
	GameObject mPrefab;
	GameObject mChild;

	/// <summary>
	/// Attach the specified prefab to the attachment point.
	/// </summary>

	public GameObject Attach (GameObject prefab)
	{
		// Re-attaching the same prefab keeps the current instance instead of rebuilding it.
		if (mPrefab != prefab)
		{
			mPrefab = prefab;
			if (mChild != null) Destroy(mChild);

			if (mPrefab != null)
			{
				Transform t = transform;
				mChild = GameObject.Instantiate(mPrefab, t.position, t.rotation) as GameObject;

				Transform ct = mChild.transform;
				// Parenting first, then resetting local values, snaps the model onto this point
				// with unit scale regardless of the parent's transform.
				ct.parent = t;
				ct.localPosition = Vector3.zero;
				ct.localRotation = Quaternion.identity;
				ct.localScale = Vector3.one;
			}
		}
		return mChild;
	}
}
