/*
 * Applies nine-ball rules to the balls held by gameLogic. It racks balls 1 to 9 and remembers the
 * lowest ball at the start of each shot. Once the balls stop, it turns the shot's collision
 * history into foul, respot, pot and win flags, then hands over to the base rule. evalShootResult
 * depends on state kept between shots (pushOutEn, pushOutAckedEn, firstShoot, playerFouls), so
 * setPushOut must be called before the shot it applies to, and onShootStart before evaluation.
 * setupRack also stores the spot that handleRespot later uses for ball 9.
 */
using UnityEngine;

[System.Serializable]
public class CGameRule9Ball : CGameRule
{
	int solidBallCountBeforeShoot;
	int stripBallCountBeforeShoot;

	Rect firstShootRect ;
	
	/// <summary>
	/// Ball index that must be contacted first, captured by onShootStart so balls pocketed during
	/// the shot don't change it.
	/// </summary>
	int targetBallNo;
	
	/// <summary>
	/// Spot for ball 9 after a respot; setupRack sets it to the rack's origin cell.
	/// </summary>
	Vector3 reSpotPos;

	/// <summary>
	/// Set by setPushOut for the coming shot. evalShootResult clears it and, if that shot had no
	/// foul, raises pushOutAckedEn, which the next non-push-out evaluation clears again, so the
	/// acknowledgement window lasts one shot.
	/// </summary>
	bool     pushOutEn;
	bool     pushOutAckedEn;

	public CGameRule9Ball()
	{
		firstShootRect = new Rect() ;
		
		pushOutEn = false;
		reSpotPos = new Vector3();
	}
	
	public override Rect getFirstShootRect()
	{
		return firstShootRect;
	}
	
	public override void onShootStart()
	{		
		targetBallNo = getCurrentBallToShoot();
	}

	public override void onNewShoot(E_TARGET_BALL_TYPE tgtBallType)
	{
		// Snapshots the solid and stripe counts as the new shot begins, before the base rule runs.
		solidBallCountBeforeShoot = gameLogic.getBalls().getSolidBallsCountOnTable8();
		stripBallCountBeforeShoot = gameLogic.getBalls().getStripBallsCountOnTable8();

		base.onNewShoot(tgtBallType);
	}

	public override void onNewGame()
	{
		base.onNewGame();
		pushOutEn = false;
		pushOutAckedEn = false;
	}
	
	public override void setupRack(Rect rect)
	{	
		int ballCount = 9;
		// Each entry packs a grid cell: the low nibble is the step along dirX and bits 8-11 the
		// step along dirZ, so 256 gives (0,1) and 258 gives (2,1). The nine entries fill a 3x3
		// grid, with ball 1 at (0,0) and ball 9 (index 8, value 257) at the centre (1,1).
		int[] ballDistPos = { 0, 256, 1, 2, 512, 258, 513, 514, 257 };
		float yPos;
		int xInd;
		int zInd;
		Vector3 tableCenter = new Vector3(1,0,-Mathf.Tan(Mathf.PI/6));
		Vector3 tableDirZ = new Vector3(0,0,1);
		Vector3 fbCenter;
		int i;
		float bradius = gameLogic.getCueBallRadius();
		Vector3 dirX;
		Vector3 dirZ;
		// Adds 0.1% of the radius to each half-spacing so neighbouring balls start just apart
		// rather than touching.
		float gapFactor = bradius*0.001f;
		
		tableCenter.Normalize();
		tableDirZ.Normalize();
		
		fbCenter = rect.center;
		// The rack origin sits a quarter width right of the rect centre, and the same point
		// becomes the respot spot.
		fbCenter.x = fbCenter.x + rect.width/4;
		reSpotPos = fbCenter;
		
		yPos = gameLogic.getBalls().getBallPosition(0).y + 0;
		// Colliders are off and bodies kinematic while balls are moved, so teleported balls can't
		// push each other; the last loop restores the physics state.
		for (i = 0; i < ballCount; i++)
		{
			gameLogic.getBalls().getRigidBody(i+1).collider.enabled = false;
			gameLogic.getBalls().getRigidBody(i+1).isKinematic = true;		
		}
		
		// dirX and dirZ are +X turned -30 and +30 degrees about Y, 60 degrees apart, so the grid
		// forms a rhombus.
		Quaternion rot = Quaternion.AngleAxis(-30, Vector3.up);
		dirX = rot * new Vector3(1, 0, 0);
		dirX.Normalize();
		
		
		rot = Quaternion.AngleAxis(30, Vector3.up);
		dirZ = rot * new Vector3(1, 0, 0);
		dirZ.Normalize();
		
		
		for (i = 0; i < ballCount; i++)
		{
			xInd = ballDistPos[i] & 0xF;
			zInd = (ballDistPos[i]>>8) & 0xF;
			
			
			// Cell step is one diameter plus twice the gap; for example, radius 1 gives 2.002
			// units per step.
			Vector3 pos = fbCenter + xInd*dirX*2*(bradius+gapFactor) + zInd*dirZ*2*(bradius+gapFactor);
			pos.y = yPos;
			gameLogic.getBalls().setBallPosition(i+1, pos);
		}
		
		for (i = 0; i < ballCount; i++)
		{
			gameLogic.getBalls().getRigidBody(i+1).collider.enabled = true ;
			gameLogic.getBalls().getRigidBody(i+1).isKinematic = false;
			// Velocities are zeroed so no leftover motion carries into the break.
			gameLogic.getBalls().getRigidBody(i+1).velocity = Vector3.zero;
			gameLogic.getBalls().getRigidBody(i+1).angularVelocity = Vector3.zero;	
			
			gameLogic.getBalls().getRigidBody(i+1).renderer.enabled = true;	
		}
	}

	public virtual bool isValidFirstCueBallHit( CCollisionWrap col )
	{
		// A legal first contact means hitting the lowest ball recorded at shot start.
		return ( targetBallNo == col.noneCueBall );
	}

	public virtual bool isValidFirstDrop( CCollisionWrap col )
	{
		return ( !col.cueBallDropHole );
	}
	
	public override void evalShootResult(UnityScript.Lang.Array collisionHist, CPlayer curPlayer, E_PLAYER_NO turn)
	{
		CCollisionWrap col = null;
		int i;

		bool bScratched = false;
		bool bNineBallDroped= false;
		
		int droppedCount = 0;
		int railHitCount = 0;
		int ballRailCol = 0;

		int maxBalls = 9;
		int[] BallRailCol = new int[maxBalls] ;
		
		bool outOfTableCollisionDetected = false;

		// -1 means none yet. lastBallDropped keeps the first non-cue ball recorded entering a
		// hole, since it is set only while still -1.
		int firstBallHitted= -1;
		int lastBallDropped= -1;
		
		
		for (i = 0; i< maxBalls ; i++)
			BallRailCol[i] = 0;
		
		solidBallPottedCnt = 0;
		stripBallPottedCnt = 0;
		
		for (i = 0; i< collisionHist.length ; i ++)
		{
			col = (CCollisionWrap)collisionHist[i];
			if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE)
			{
				if ( col.cueBallDropHole )
					bScratched = true;
				
				if ( col.nineBallDropHole )
					bNineBallDroped = true;
				
				if ( !col.cueBallDropHole )
				{
					if( lastBallDropped == -1 )
						lastBallDropped = col.ball1;
					droppedCount++;
				}
			}
			else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL)
			{
				railHitCount++;
				// Counts rail contacts per object ball, with ball numbers 1 to 9 mapped to slots 0
				// to 8.
				if ( ! col.cueBallHitRail )
					BallRailCol[col.ball1-1] = BallRailCol[col.ball1-1] + 1;
				else
				{
					// Cue-ball rail contacts are counted only until cueBallHittedABall is set by
					// an earlier ball-to-ball entry.
					if( ! cueBallHittedABall )
						railHitBeforeOtherBallHit++;

				}
				
			}
			else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
			{				
				if ( col.isNineBall )
					outOfTableCollisionDetected = true;
			}
			else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
			{
				if( col.cueBallHitOther )
				{
					if( cueBallFirstHitAngle < 0 )
						cueBallFirstHitAngle = col.collisionAngle;
					cueBallHittedABall = true;
					if( firstBallHitted == -1 )
						firstBallHitted = col.noneCueBall;
				}
			}else if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP)
			{
				// A jump is noted only if it happens before the cue ball touched any ball.
				if( firstBallHitted == -1 )
					jumpDetected = true;
			}
		}
		
		// ballRailCol is the number of distinct object balls that reached a rail, not the total
		// number of contacts.
		for (i = 0; i< maxBalls ; i++)
			if ( BallRailCol[i]!=0 )
				ballRailCol++;

		// A scratch skips the first-hit checks below; if ball 9 also left the table, it is
		// respotted.
		if ( bScratched )
		{
			setFaul(true, "key_cue_ball_scratch");
			if ( outOfTableCollisionDetected )
				setRespot(true);
		}
		else
		{
			//find first cue ball hit to determine faul or not
			//find faul on table
			for (i = 0; i< collisionHist.length ; i ++)
			{
				col = (CCollisionWrap)collisionHist[i];
				if ( col.cueBallHitOther && !firstHitDetected )
				{
					firstHitDetected = true;
					// Only the first cue-ball contact in the history is judged, and during a
					// push-out a wrong first ball is not a foul.
					if ( isValidFirstCueBallHit( col ) )
					{
						firstHitValid = true;					
					}
					else if( !pushOutEn )
					{
						setFaul(true, "key_invalid_hit_first");
						col.print();
					}
				}
				
				if (col.collisionType == E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
				{
					setFaul(true, "key_table_scratch");	
					if ( col.isNineBall )
						setRespot(true);
				}
			}
		}
		
		
		// A push-out without a foul counts as a valid hit. No win or pot is awarded, and a potted
		// 9 is respotted.
		if( pushOutEn )
		{	if( !isFaul )
			{
				firstHitDetected = true;
				firstHitValid = true;
			}
			
			if ( bNineBallDroped )
				setRespot(true);
		}else{
		
			if( !firstHitDetected && !isFaul )
					setFaul(true, "key_no_valid_hit");

				// Potting 9 after a legal first hit wins even if other balls fell; otherwise any
				// non-cue drop counts as a pot.
				if( !isFaul && firstHitValid )
						if ( bNineBallDroped )
							setGameWon(true);
						else if ( droppedCount > 0 )
							setBallPotted(true);

			// A legal contact still needs a rail hit or a pot; railHitCount includes cue-ball rail
			// contacts.
			if ( railHitCount == 0 && droppedCount == 0 && !isFaul )
				setFaul(true, "key_no_rail_hit" );

			// Ball 9 pocketed on a foul is respotted instead of winning.
			if( isFaul )
			{
				if ( bNineBallDroped )
				{
					setFaul(true, "key_9_ball_scratch_9_ball_respotted" );
					setRespot(true);
				}
			}

			if ( firstShoot && !isFaul )
			{
				// Example: with no ball pocketed, a break where only 3 distinct object balls
				// reached a rail is a foul, while 4 or more passes.
				if ( droppedCount == 0 && ballRailCol < 4 ) //invalid break shot if no drop && no 4 ball to rail
				{
					setFaul(true, "key_invalid_break_shot__not_enough_rail_hit" );
				}
			}
				
		}
		
		

		// Counts consecutive fouls per player. Any clean shot resets the count, and the third foul
		// in a row loses the game.
		if ( isFaul )
			++playerFouls[(int)turn];
		else
			playerFouls[(int)turn] = 0;

		if ( playerFouls[(int)turn] >= 3 )
		{
			setFaul(true, "key_too_many_successive_faults" );
			setGameLoss( true );
		}
		
		// After this evaluation, the break checks and the break placement zone stop applying.
		firstShoot = false;

		if( pushOutEn )
		{
			pushOutEn = false;
			if( !isFaul )
				pushOutAckedEn = true;
		}
		else if( pushOutAckedEn )
			pushOutAckedEn = false;

		// Example: hitting ball 2 first and potting ball 5 flags a combination. Hitting ball 3
		// with nothing pocketed also flags it, since -1 differs from 3.
		if( firstBallHitted != lastBallDropped )
			combinationalShotDetected = true;
		else
			combinationalShotDetected = false;

		lastBallPotCnt = droppedCount;
		base.evalShootResult(collisionHist, curPlayer, turn);
	}
	
	public override void evalPerformance(CPlayer curPlayer)
	{
	}
	
	public override bool getPointWon()
	{
		return ( isBallPotted );
	}
	
	public override bool getValidShoot()
	{
		return ( firstHitValid && !isFaul );
	}
	
	public override int getLastPoint()
	{
		return ( getPointWon() ? 1 : 0 );
	}
	
	public override bool isChangeOnGameEnd()
	{
		return false;
	}
	
	public override void setTableParams(Rect rect)
	{
		base.setTableParams (rect);
		
		// The break zone keeps the table rect's origin and height but takes a quarter of its
		// width.
		firstShootRect = rect;
		firstShootRect.width = firstShootRect.width * 0.25f;
		
	}	
	
	public override bool isMoveAllowed(Vector3 pos, float radius)
	{
		// The cue ball may be placed only inside the break zone on the first shot, anywhere after
		// a foul, and nowhere otherwise.
		if( firstShoot && !isFaul)
		{
			Vector2 point = new Vector2(pos.x, pos.z);
			return firstShootRect.Contains(point);
		}
		else if ( isFaul )
			return true;
		
		return false;
	}
	
	public override void printGameType()
	{
		Debug.Log("----------> 9 Ball");
	}
	
	public override bool isValidBall(int no)
	{
		// Ten ball numbers, 0 to 9, count as valid.
		return ( no >= 0 && no <= 9 )? true: false;
	}
	
	public override int getCurrentBallToShoot()
	{
		return gameLogic.getBalls().getLowestActiveBallInd();
	}
	
	public override int getOtherBall()
	{
		return getCurrentBallToShoot();
	}
	
	public override void handleRespot()
	{			
		Debug.Log("Pre Ball Restored to Pos: " + reSpotPos);
		// Ball 9 goes to the position getRoomAround returns for the rack spot, not to the raw
		// spot.
		Vector3 tPos = gameLogic.getRoomAround(reSpotPos);
		gameLogic.restoreBallToPos(9, tPos);
		Debug.Log("Pro Ball Restored to Pos: " + tPos);
	}
	
	public override void setPushOut(bool en)
	{
		pushOutEn = en;
	}
	
	public override void setPushOutAck(bool ack)
	{
	}
	
	public override void setPushedOutAck( bool acked )
	{
		pushOutAckedEn = acked;
	}
	
	public override bool getPushOutAllowed()
	{
		// A push-out is offered only when shootCount is 1.
		return ( shootCount == 1 );
	}
	
	public override bool getPushOutAckAllowed()
	{
		return ( pushOutAckedEn );
	}
}
