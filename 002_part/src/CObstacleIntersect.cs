/*
 * Serializable angle and distance pair; reset() zeroes both, as the constructor does.
 */
using UnityEngine;

[System.Serializable]
public class CObstacleIntersect
{
	public float ang;
	public float dist;
	
	public CObstacleIntersect()
	{
		ang		= 0;
		dist	= 0;
	}
	
	public virtual void reset()
	{	
		ang		= 0;
		dist	= 0;
	}
}
