/*
 * Serializable flag and point pair; both setters store their arguments the same way.
 */
using UnityEngine;

[System.Serializable]
public class CCueIntersection
{
	public bool result;
	public Vector3 point;
	
	public CCueIntersection()
	{
		result = false;
	}
	
	public virtual void setResult(bool res, Vector3 pt)
	{
		result	= res;
		point	= pt;
	}
	
	public virtual void setPseudoResult(bool res, Vector3 pt)
	{
		result	= res;
		point	= pt;
	}
}
