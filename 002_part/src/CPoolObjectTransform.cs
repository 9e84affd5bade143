/*
 * Serializable store of two position and rotation pairs plus an active flag.
 */
using UnityEngine;

[System.Serializable]
public class CPoolObjectTransform
{
	public Vector3 position;
	public Quaternion rotation;
	
	public Vector3 shootPosition;
	public Quaternion shootRotation;
	
	public bool activeBeforeShoot;
	
	public CPoolObjectTransform()
	{
		
	}
	
	/// <summary>
	/// Only this sets the identity rotation; the empty constructor leaves an all-zero Quaternion
	/// and activeBeforeShoot false.
	/// </summary>
	public virtual void CBallTransform()
	{
		activeBeforeShoot = true;
		position = Vector3.zero;
		rotation = Quaternion.identity;
	}
}
