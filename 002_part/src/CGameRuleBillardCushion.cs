/*
 * Scores carom shots on a three-ball table. The cue ball is 0 or 1, and the object balls are the
 * other of that pair plus ball 2. setupRack places the balls and records their spots and the table
 * height. evalShootResult first drops duplicate cue-ball rail contacts from the collision history,
 * then awards a point when the cue ball has touched both object balls after at least cushionCnt
 * cue rail contacts. A foul sets a respot, and handleRespot returns only balls that left the
 * racked height to their recorded spots.
 */
using UnityEngine;

[System.Serializable]
public class CGameRuleBillardCushion : CGameRule {

	/// <summary>
	/// Number of cue-ball rail contacts required for a point, fixed at construction.
	/// </summary>
	public int cushionCnt;
	Vector3 reSpotPos0;
	Vector3 reSpotPos1;
	Vector3 reSpotPos2;
	float ballInitialPosY;

	public CGameRuleBillardCushion( int cushCnt )
	{
		cushionCnt = cushCnt;
	}

	public override void printGameType()
	{
		Debug.Log("---------->" + cushionCnt + " Cushion");
	}

	public virtual void evalShootResult(UnityScript.Lang.Array collisionHist)
	{
		
	}

	public override bool isValidBall(int no)
	{
		return ( no >= 0 && no <= 2 );
	}
	
	public override bool isMoveAllowed(Vector3 pos, float radius)
	{
		// Placing the cue ball by hand is never allowed in this mode.
		return false;
	}
	
	public override void setupRack(Rect rect)
	{
		int i;
		int cueBallId;
		int otherBall;
		Vector3 tPos = new Vector3 ();
		cueBallId = gameLogic.getBalls().getCueBallInd();
		// The cue ball is 0 or 1, and the other of the two is its first object ball; ball 2 is
		// always the third.
		if( cueBallId == 0 )
			otherBall = 1;
		else
			otherBall = 0;

		float yPos = gameLogic.getBalls().getBallPosition(0).y; 
		for (i = 0; i < 3; i++)
		{
			// Physics is off during placement so moved balls don't disturb each other.
			gameLogic.getBalls().getRigidBody(i).collider.enabled = false;
			gameLogic.getBalls().getRigidBody(i).isKinematic = true;		
		}
		ballInitialPosY = yPos;
		
		// x and z come from the rect's x and y. With x 0, width 200, y 0 and height 100, the cue
		// ball goes to (50, 37.5), the other ball to (50, 50) and ball 2 to (150, 50).
		tPos.y = yPos ;
		tPos.x = rect.x + rect.width/4;
		tPos.z = rect.y + rect.height/2 - rect.height/8;
		
		gameLogic.getBalls().setBallPosition( cueBallId, tPos);
		reSpotPos0 = tPos;


		tPos.y = yPos ;
		tPos.x = rect.x + rect.width/4;
		tPos.z = rect.y + rect.height/2;
		
		gameLogic.getBalls().setBallPosition( otherBall, tPos);
		reSpotPos1 = tPos;


		tPos.y = yPos;
		tPos.x = rect.x + 3*rect.width/4;
		tPos.z = rect.y + rect.height/2;
		
		gameLogic.getBalls().setBallPosition( 2, tPos);
		reSpotPos2 = tPos;

		
		for (i = 0; i < 3; i++)
		{
			gameLogic.getBalls().getRigidBody(i).collider.enabled = true ;
			gameLogic.getBalls().getRigidBody(i).isKinematic = false;
		}
	}

	public virtual bool isRailHitUnique( CCollisionWrap col, CCollisionWrap prevRail, float deltaTime, float deltaDist )
	{
		// A rail contact is a duplicate of the previous one only if it comes within deltaTime and
		// shares a collider pair whose contact points lie within deltaDist on the table plane,
		// with y ignored. Otherwise it is unique, including every contact that comes later than
		// deltaTime.
		float deltaT = (col.collisionTime - prevRail.collisionTime);
		Vector3 pos0 = new Vector3();
		Vector3 pos1 = new Vector3();
		
		if( deltaT < deltaTime )
			foreach( ContactPoint cp0 in col.collision.contacts )
				foreach( ContactPoint cp1 in prevRail.collision.contacts )
			{
				if( cp0.thisCollider == null || cp1.thisCollider == null || cp0.otherCollider == null || cp1.otherCollider == null )
					continue;
				
				if( cp0.thisCollider == cp1.thisCollider && cp0.otherCollider == cp1.otherCollider )
				{
					pos0 = cp0.point;
					pos1 = cp1.point;
					pos0.y = 0;
					pos1.y = 0;
					
					
					float dist = Vector3.Distance( pos0, pos1 );
					if( dist <= deltaDist )			
						return false;
				}
			}
		
		return true;
	}

	public virtual void filterRailCollision(UnityScript.Lang.Array collisionHist,float deltaTime, float deltaDist)
	{
		CCollisionWrap col = null;
		CCollisionWrap prevRail = null;
		int railCnt = 0;


		for ( int i = 0; i< collisionHist.length ; i ++)
		{
			col = (CCollisionWrap)collisionHist[i];
			// Only cue-ball rail contacts are compared, each against the previous such entry;
			// railCnt > 1 guarantees prevRail is set.
			if ( col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL && col.cueBallHitRail )
			{
				railCnt++;
				if( railCnt > 1 )
				{
					if( !isRailHitUnique( col, prevRail, deltaTime, deltaDist ) )
					{
						// i-- re-reads the entry that shifted into this slot. prevRail still moves
						// to the removed entry, so a run of near-identical contacts is checked
						// link by link.
						collisionHist.RemoveAt(i);
						i--;
					}
				}
				prevRail = col;
			}
		}
	}


	public override void evalShootResult(UnityScript.Lang.Array collisionHist, CPlayer curPlayer, E_PLAYER_NO turn)
	{
		CCollisionWrap col = null;
		int i;
		bool bScratched = false;
		bool bScoreHit = false;
		
		int droppedCount = 0;
		int railHitCount = 0;
		int otherBall;

		bool bFirstHitCushion = false;
		bool bSecondHitFace = false;

		int cueBallId = gameLogic.getBalls().getCueBallInd();

		if( cueBallId == 0 )
			otherBall = 1;
		else
			otherBall = 0;

		// The duplicate window is five physics steps and 10% of the radius; with a 0.02 s step and
		// radius 1, that is 0.1 s and 0.1 units.
		float deltaTime = Time.fixedDeltaTime*5f;
		float cueballRadius = gameLogic.getCueBallRadius ();
		float deltaDist = cueballRadius * 0.1f;

		filterRailCollision (collisionHist, deltaTime, deltaDist);

		// Any out-of-table entry is a foul, which skips scoring and leads to a respot.
		for (i = 0; i< collisionHist.length ; i ++)
		{
			col = (CCollisionWrap)collisionHist[i];
			if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
				setFaul(true, "key_table_scratch");	
			else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP)
				jumpDetected = true;
			else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
				if( col.cueBallHitOther )
					if( cueBallFirstHitAngle < 0 )
						cueBallFirstHitAngle = col.collisionAngle;
		}

		if (!isFaul)
		{
			for (i = 0; i< collisionHist.length ; i ++)
			{
				col = (CCollisionWrap)collisionHist[i];
				// railHitCount grows only until the loop breaks, so rail contacts after the
				// completing ball contact don't count.
				if ( col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL && col.cueBallHitRail )
					railHitCount++;

				// The two flags are independent, so the object balls may be touched in either
				// order.
				if( col.cueBallHitOther )
				{
					if( col.noneCueBall == otherBall )
						bFirstHitCushion = true;
					if( col.noneCueBall == 2 )
						bSecondHitFace = true;
				}

				if( bFirstHitCushion )
				{
					if( bSecondHitFace )
					{
						// Example: with cushionCnt 3, three cue rail contacts before the second
						// object ball is touched score a point, while two contacts end the loop
						// with no point.
						if( railHitCount >= cushionCnt )
						{
							setBallPotted(true);
							droppedCount = 1;
						}
						break;
					}
				}
			}
		}
		else
			setRespot(true);
		
		
		if ( isFaul )
			++playerFouls[(int)turn];
		else
			playerFouls[(int)turn] = 0;

		// Holds the cue rail count up to scoring or to the end of the history.
		railHitBeforeOtherBallHit = railHitCount;
		lastBallPotCnt = droppedCount;
		base.evalShootResult(collisionHist, curPlayer, turn);
	}
	
	public override bool getValidShoot()
	{
		return ( !isFaul );
	}
	
	
	public override bool getPointWon()
	{
		return ( isBallPotted );
	}
	
	public override bool isChangeOnGameEnd()
	{
		return true;
	}
	
	public override int getLastPoint()
	{
		return ( getPointWon() ? 1 : 0 );
	}

	public virtual bool doesNeedRespot(int no )
	{
		// A ball needs respotting when its height differs from the racked height by at least one
		// cue-ball radius.
		return ( Mathf.Abs( gameLogic.getBalls().getBallPosition(no).y - ballInitialPosY ) >= gameLogic.getCueBallRadius() );
	}
	
	public override void handleRespot()
	{
		Vector3 tPos = new Vector3();

		// Balls 0 and 1 return to the cue spot or the object spot depending on which is the cue
		// ball now, and their height is forced back to the racked value.
		if ( doesNeedRespot(0) )
			if ( gameLogic.getBalls().getCueBallInd() == 0 )
			{
				tPos = gameLogic.getRoomAround( reSpotPos0 );
				tPos.y = ballInitialPosY;
				gameLogic.restoreBallToPos(0, tPos);
			}
			else
			{
				tPos = gameLogic.getRoomAround( reSpotPos1 );
				tPos.y = ballInitialPosY;
				gameLogic.restoreBallToPos(0, tPos);
			}

		
		if ( doesNeedRespot(1) )
			if ( gameLogic.getBalls().getCueBallInd() == 1 )
			{
				tPos = gameLogic.getRoomAround( reSpotPos0 );
				tPos.y = ballInitialPosY;
				gameLogic.restoreBallToPos(1, tPos);
			}
			else
			{
				tPos = gameLogic.getRoomAround( reSpotPos1 );
				tPos.y = ballInitialPosY;
				gameLogic.restoreBallToPos(1, tPos);
			}

		if ( doesNeedRespot(2) )
		{
			tPos = gameLogic.getRoomAround( reSpotPos2 );
			tPos.y = ballInitialPosY;
			gameLogic.restoreBallToPos(2, tPos);
		}
	}

	public override int getOtherBall()
	{
		return 2;
	}

}
