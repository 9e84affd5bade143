/*
 * Turns one Unity physics collision into a flat record: which balls and which rail were involved,
 * and whether the cue ball or ball 8, 9 or 10 was touched or pocketed. Readers can then check
 * booleans instead of contact data. The constructor does all the work and branches on the
 * collision type. Ball-to-ball reads both colliders from the first contact that names a ball and
 * measures a cut angle. Hole and rail collisions read only the other collider. Out-of-table
 * records get their ball later through setOutOfTableBallNo.
 */
using System;
using UnityEngine;

[Serializable]
public class CCollisionWrap
{
	public Collision collision;
	public E_COLLISION_TYPE collisionType;
	public bool cueBallHitOther;
	public bool cueBallHitRail;
	public bool isBlackBall;
	public bool isNineBall;
	public bool isTenBall;
	public bool cueBallDropHole;
	public bool blackBallDropHole;
	public bool nineBallDropHole;
	public bool tenBallDropHole;
	public bool blackBallOutOfTable;

	public int ball1;
	public int ball2;
	public int railInd;
	public int cueBallInd;
	public int noneCueBall;
	public int blackBallHoleNo;
	public float collisionTime;
	public int railNo;
	public float collisionAngle;
	
	CLib lib;

	public CCollisionWrap(Collision col, E_COLLISION_TYPE colType, int cueBall)
	{
		// Time.time is stamped at construction, so each record carries the moment it was wrapped,
		// not the moment of physical contact.
		collisionTime = Time.time;
		collision = col;
		collisionType = colType;
		cueBallInd = cueBall;
		
		blackBallOutOfTable = false;
		nineBallDropHole = false;
		tenBallDropHole = false;
		blackBallDropHole = false;
		isBlackBall = false;
		isNineBall = false;
		isTenBall = false;
		cueBallHitRail = false;
		cueBallHitOther = false;
	
		// -2 means no pocket was found. It stays -2 unless the black ball drops and a contact's
		// collider name contains r0 to r5.
		blackBallHoleNo = -2;
		
		ContactPoint cp;
		collisionAngle = -1;
		lib = new CLib ();
		if (collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL) {
			ball2 = -1;
			ball1 = -1;
			int abc;

			// Only the first contact in which either collider resolves to a ball number is used.
			// The angle comes from that contact and the loop stops. A contact that names just one
			// ball leaves the other as -1.
			foreach(ContactPoint con in col.contacts) {
				cp = con;
				abc = lib.getBallNoFromName(cp.thisCollider.name);
				if(abc >= 0) ball1 = abc;
			    abc = lib.getBallNoFromName(cp.otherCollider.name);
				if(abc >= 0) ball2 = abc;
				if(ball1 >= 0 || ball2 >= 0)
				{
					collisionAngle = computeCollisionAngle(cp.thisCollider, cp.otherCollider);
					break;
				}
			}
			
			if(ball1 == -1) Debug.Log("Invalid ball1 collCOLLISON_TYPE_BALL_TO_BALLision");
			if(ball2 == -1) Debug.Log("Invalid ball2 collision");
			if(ball1 == ball2) Debug.Log("******* ball1 == ball2 " + ball1 + " " + ball2);

			// A ball index of -1 from a failed lookup can never match the cue ball, so it leaves
			// this false.
			cueBallHitOther = (ball1 == cueBallInd || ball2 == cueBallInd);
			// If neither ball is the cue ball, noneCueBall takes ball1.
			if(ball1 == cueBallInd) noneCueBall = ball2; else noneCueBall = ball1;
		
		    isBlackBall = (ball1 == 8 || ball2 == 8);
			isNineBall = (ball1 == 9 || ball2 == 9);
			isTenBall = (ball1 == 10 || ball2 == 10);
		    
		} else if (collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE){
			ball1 = lib.getBallNoFromName(col.other.name);
			cueBallDropHole = (ball1 == cueBallInd);
			blackBallDropHole = (ball1 == 8);
			nineBallDropHole = (ball1 == 9);
			tenBallDropHole = (ball1 == 10); 
			
			if(blackBallDropHole == true)
			{
				foreach (ContactPoint con in col.contacts)
				{
					cp = con;
					// Tests r0 through r5 in order, so the lowest matching digit wins. The break
					// leaves only the inner for, so a later contact that also matches overwrites
					// blackBallHoleNo.
					for(int i = 0;i < 6;i++)
					if(cp.thisCollider.name.Contains("r" + i)) {
						blackBallHoleNo = i;
						break;
					}
				}
			}
				
			isBlackBall = blackBallDropHole;
			isNineBall = nineBallDropHole;
			isTenBall = tenBallDropHole;
			
		} else if(collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL) {
			ball1 = lib.getBallNoFromName(col.other.name);
			cueBallHitRail = (ball1 == cueBallInd);
			isBlackBall = (ball1 == 8);
			isNineBall = (ball1 == 9);
			isTenBall = (ball1 == 10);
			
		} else if(collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE) {
		}
	}

	public virtual void setOutOfTableBallNo(int ball) {
		ball1 = ball;
		// Out-of-table records reuse cueBallHitRail to flag that the cue ball left the table.
		cueBallHitRail = (ball1 == cueBallInd);
		isBlackBall = (ball1 == 8);
		isNineBall = (ball1 == 9);
		isTenBall = (ball1 == 10);
		
	}

	/// <summary>
	/// Returns an angle from 0 to 90 degrees between the two bodies' summed horizontal velocity and
	/// the horizontal line joining their centres. For example, a sum along +x with centres offset
	/// along -x gives acos(-1) = 180, which folds to 0. If the velocities cancel, Normalize yields
	/// a zero vector, the dot product is 0 and the result is 90.
	/// </summary>
	public virtual float computeCollisionAngle(Collider thisCollider, Collider otherCollider) {
		Vector3 sum = new Vector3();
		Vector3 diff = new Vector3();
		
		sum = thisCollider.rigidbody.velocity + otherCollider.rigidbody.velocity;
		diff = thisCollider.rigidbody.position - otherCollider.rigidbody.position;
		sum.y = 0;
		sum.Normalize();
		
		diff.y = 0;
		diff.Normalize();

		float angle = Mathf.Abs(Mathf.Acos(Vector3.Dot(sum, diff)) * Mathf.Rad2Deg);
		if(angle <= 90) return angle; else return 180 - angle;
	}

	public virtual void print() {
	}

}
