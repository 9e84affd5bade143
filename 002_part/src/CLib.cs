/*
 * Helpers for checking digit strings, parsing ball numbers from object names and testing ball
 * contact on the table. The geometry methods zero y, so only the horizontal plane counts.
 */
using System;
using UnityEngine;

[Serializable]
public class CLib
{

    public CLib() 
    {
    }

	public virtual bool isValidNumbericChar(  char ch ) 
	{
		string charSet = "0123456789";
		for (int i=0; i<charSet.Length; i++)
			if (ch == charSet[i])
				return true;
		
		return false;
	}

	public virtual bool isNumeric( string sText ) 
	{
		int i = 0;
		for (i=0; i<sText.Length; i++)
			if (!isValidNumbericChar(sText[i]))
				return false;

		return true;
	}

	/// <summary>
	/// Returns -1 for any name with a non-digit character, such as "cue"; digit-only names parse to
	/// their number.
	/// </summary>
	public virtual int getBallNoFromName( string name ) {
		if (!isNumeric(name))
			return -1;
		return int.Parse(name);
	}

	/// <summary>
	/// Expects unit vectors. The acos of their dot product is converted from radians to degrees, so
	/// perpendicular vectors give 90.
	/// </summary>
	public static float getAngleBetweenVectors( Vector3 vec1, Vector3 vec2 ) {
		return Mathf.Abs( Mathf.Acos( Vector3.Dot( vec1, vec2 ) ) ) * 57.29578f ;
	}

	public static bool isTouchingBall( Vector3 ball1, Vector3 ball2, float ballRadius, float eps ) {
		ball1.y = 0;
		ball2.y = 0;
		float distBetween = Vector3.Distance(ball1,ball2);
		// eps admits near-contact: with radius 1 and eps 0.01, centres 2.005 apart still count as
		// touching.
		return distBetween <= 2 * ballRadius || Mathf.Abs( distBetween - 2 * ballRadius ) <= eps;
	}

	public static bool isTouchingBallAndNotColliding( Vector3 from, Vector3 to, float ballRadius, float eps, Vector3 dir ) {
		from.y = 0;
		to.y = 0;
		Vector3 realDir = (to - from);
		realDir.Normalize();
		// Contact counts only when the from-to direction does not point along dir, that is, when
		// their dot product is at most 0.
		bool collisionDetected = isTouchingBall( from, to, ballRadius, eps ) && !(Vector3.Dot(realDir,dir) > 0) ;
		return collisionDetected;
	}
	
}
