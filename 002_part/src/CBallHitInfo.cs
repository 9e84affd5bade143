/*
 * Serializable data holder for a hit: six vectors, two flags and a ball index.
 */
using UnityEngine;

[System.Serializable]
public class CBallHitInfo
{
	public Vector3 hitNormal;
	public Vector3 hitOrigin;
	public Vector3 cueBallDir;
	public Vector3 aimBallDir;
	public Vector3 hitPoint;
	public Vector3 from;
	
	public bool hittedObject;
	public bool railHit;
	public int ballHitted;
	
	public CBallHitInfo()
	{
		hittedObject	= false;
		railHit			= false;
		// A value of -1 means no ball index is set.
		ballHitted		= -1;
	}
}
