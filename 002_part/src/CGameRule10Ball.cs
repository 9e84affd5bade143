/*
 * Applies 10-ball rules on top of CGameRule: it racks the ten object balls, judges fouls, pots and
 * wins from a shot's collision history, and manages the push-out option. onShootStart takes the
 * lowest active ball index from gameLogic as the ball the cue ball must touch first.
 * evalShootResult walks the collision list twice: first to tally pockets, rail contacts, balls
 * leaving the table and the first contact, then to judge the first cue-ball hit and off-table
 * scratches. After a push-out with no foul, pushOutEn hands over to pushOutAckedEn. A respotted 10
 * ball goes near reSpotPos, the rack apex that setupRack sets.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CGameRule10Ball : CGameRule {

	/// <summary>
	/// Read in onNewShoot from the ball manager's table counts.
	/// </summary>
	int solidBallCountBeforeShoot=0;
	int stripBallCountBeforeShoot=0;
	/// <summary>
	/// Break placement area: the table rectangle from setTableParams, cut to a quarter of its width
	/// while keeping its origin.
	/// </summary>
	Rect firstShootRect=new Rect();
	/// <summary>
	/// The ball the cue ball must touch first, captured at shot start.
	/// </summary>
	int targetBallNo 					=0;
	/// <summary>
	/// Rack apex, which handleRespot reuses as the 10 ball's respot point.
	/// </summary>
	Vector3 reSpotPos					=new Vector3();
	/// <summary>
	/// Set while the current shot is a declared push-out; cleared once that shot is evaluated.
	/// </summary>
	bool pushOutEn						=false;
	/// <summary>
	/// Set after a push-out with no foul and cleared when the next shot is evaluated;
	/// getPushOutAckAllowed reports it.
	/// </summary>
	bool pushOutAckedEn					=false;
	
	public override Rect getFirstShootRect() {
		return(firstShootRect);
		
	}
		
	

	public override void onShootStart ()
	{
		targetBallNo=getCurrentBallToShoot();
	}
	
	/// <summary>
	/// Counts are read before base.onNewShoot, so they reflect the table as it stood before the
	/// shot.
	/// </summary>
	public override void onNewShoot( E_TARGET_BALL_TYPE tgtBallType) {
	solidBallCountBeforeShoot=gameLogic.getBalls().getSolidBallsCountOnTable8();
	stripBallCountBeforeShoot=gameLogic.getBalls().getStripBallsCountOnTable8();
	base.onNewShoot(tgtBallType);
		
		}
	public override void onNewGame()
	{
		base.onNewGame();
		pushOutEn=false;
		pushOutAckedEn=false;
	}
	
	
	public override void setupRack(Rect rect)
	{
		int ballNum=10;
		int[] rackInfo=null;
		rackInfo=new int[ballNum];
		int rowNo=0;
		int rowBallNo=0;
		
		Vector3 dirRow=new Vector3(1,0,-Mathf.Tan(30.0f*Mathf.Deg2Rad));
		Vector3 dirCol=new Vector3(0,0,1);
		Vector3 temp=new Vector3();
		int ballInd=0;
		float ballRadius=gameLogic.getCueBallRadius();
		Vector3 tempRowPos=new Vector3();
		Vector3 tempColPos=new Vector3();
		// Small extra gap on each radius so neighbouring balls sit slightly apart; for example,
		// radius 0.03 gives a step of 2*(0.03+0.00003).
		float factor=ballRadius*0.001f;
		dirRow.Normalize();
		dirCol.Normalize();



		// Each entry packs two step counts for ball ind+1: the low byte counts steps along
		// tempRowPos and the high byte steps along tempColPos. For example, entry 6 = (1<<8)|2
		// gives rowNo 2 and rowBallNo 1. The steps sum to at most 3, which gives rows of 1, 2, 3
		// and 4 balls, with ball 1 at the apex.
		rackInfo[ 0]=(0<<8)|0;
		rackInfo[ 1]=(1<<8)|0;
		rackInfo[ 2]=(0<<8)|1;
		rackInfo[ 3]=(0<<8)|2;
		rackInfo[ 4]=(2<<8)|0;
		rackInfo[ 5]=(0<<8)|3;
		rackInfo[ 6]=(1<<8)|2;
		rackInfo[ 7]=(2<<8)|1;
		rackInfo[ 8]=(3<<8)|0;
		rackInfo[ 9]=(1<<8)|1;


		temp=rect.center;

		// The apex x is the table centre plus a quarter of its width.
		temp.x=temp.x+rect.width/4;

		reSpotPos=temp;

		// Every racked ball is placed at ball 0's height.
		float ballHieght	=gameLogic.getBalls().getBallPosition(0).y+ 0;

			// Colliders are turned off and bodies made kinematic while the balls are moved, so the
			// placement is not resolved as collisions.
			for (ballInd=0;ballInd<ballNum;ballInd++)
				{
					gameLogic.getBalls().getRigidBody(ballInd+1).collider.enabled=false;	 
					gameLogic.getBalls().getRigidBody(ballInd+1).isKinematic=true;
				}
			
			// Unit vectors at -30 and +30 degrees about the y axis from +x; each step moves one
			// spaced diameter along one of them, which forms the triangle.
			Quaternion rotation=Quaternion.AngleAxis(-30,Vector3.up );
			tempRowPos=rotation*new Vector3(1,0,0);
			tempRowPos.Normalize();
			
			rotation=Quaternion.AngleAxis(30,Vector3.up);
			tempColPos=rotation*new Vector3(1,0,0);
			tempColPos.Normalize();
			

			for (ballInd=0;ballInd<ballNum;ballInd++)
			{
				rowNo=rackInfo[ballInd]&0x00FF;
				rowBallNo=(rackInfo[ballInd]&0xFF00)>>8;
				
				temp=reSpotPos+rowNo *tempRowPos*2*(ballRadius+factor)+rowBallNo*tempColPos*2*(ballRadius+factor);
				temp.y=(ballHieght);
				gameLogic.getBalls().setBallPosition(ballInd+1, temp);
			} 
			
			// Turns physics back on with zero linear and angular velocity and makes each ball
			// visible.
			for (ballInd=0;ballInd<ballNum;ballInd++)
			{
				gameLogic.getBalls().getRigidBody(ballInd+1).collider.enabled=true;
				
				gameLogic.getBalls().getRigidBody(ballInd+1).isKinematic=false;	 
				gameLogic.getBalls().getRigidBody(ballInd+1).velocity=Vector3.zero;
				gameLogic.getBalls().getRigidBody(ballInd+1).angularVelocity=Vector3.zero;
				gameLogic.getBalls().getRigidBody(ballInd+1).renderer.enabled=true;
			}
		
		
		
	}
	
	public virtual bool isValidFirstCueBallHit(CCollisionWrap col)
	{
		// True only when the first object ball contacted is targetBallNo.
		return (!(col.noneCueBall!=targetBallNo))  ;
		
	}
	
	
	public virtual bool isValidFirstDrop(CCollisionWrap col)
	{
		return (!col.cueBallDropHole);
		
	}
	
	
	
	public override void evalShootResult( UnityScript.Lang.Array collisionHist, CPlayer curPlayer , E_PLAYER_NO turn)	{
		
		CCollisionWrap collisionEvt=null;
		int no=0;
		bool cueBallDroped=false;
		bool tenBallDroped=false;
		int noneCueBallDrop=0;
		bool tenBallOffTable=false;
		int totalRailHitCnt=0;
		int i;
		
		
		int BALL_NUM=10;
		// Rail contacts per object ball, indexed by ball number minus one; used to count how many
		// distinct balls reached a rail.
		int[] ballRailHitCnt= new int[BALL_NUM];
		int ballRailHitTypeCnt=0;
		
		int firstBallCollied=-1;
		// Holds the first object ball pocketed; it is later compared with the first ball hit.
		int lastBallCollied=-1;
		
		for (i=0;i<BALL_NUM;i++)
			ballRailHitCnt[i]=0;
		
		solidBallPottedCnt= 0;
		stripBallPottedCnt= 0;
		for (no=0;no<collisionHist.length;no++)
		{
			collisionEvt=(CCollisionWrap)collisionHist[no];
			if (collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE)
			{
				
				if (	 collisionEvt.cueBallDropHole)
					cueBallDroped=true;	
				
				if (collisionEvt.tenBallDropHole)
					tenBallDroped=true;
				
				if (	 !collisionEvt.cueBallDropHole)
				{
					if (lastBallCollied==-1)
						lastBallCollied=collisionEvt.ball1;
					
					noneCueBallDrop++;
				}
				
			}
			else if (collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL)
			{
				
				totalRailHitCnt++;
				// Object-ball rail hits are counted per ball; cue ball rail hits count only until
				// the cue ball touches another ball.
				if (!collisionEvt.cueBallHitRail)
					ballRailHitCnt[collisionEvt.ball1-1]++;
				else if (!cueBallHittedABall)
					railHitBeforeOtherBallHit++;
			}
			else if (collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
			{
				
				if (	 collisionEvt.isTenBall)
					tenBallOffTable=true;	
			}
			else if (collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL)
			{
				if (	 collisionEvt.cueBallHitOther)
				{
					if (cueBallFirstHitAngle<0)
						cueBallFirstHitAngle=collisionEvt.collisionAngle;
					
					cueBallHittedABall=true;
					
					if (firstBallCollied==-1)
						firstBallCollied=collisionEvt.noneCueBall;
				}
			}
			else if (collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP)
			{
					// A jump counts only if it happens before the cue ball has hit any ball.
					if  (firstBallCollied==-1)
					jumpDetected=	true;
			}
				
		}
		
		for (i=0;i<BALL_NUM;i++)
		{if (ballRailHitCnt[i]!=0)
				ballRailHitTypeCnt++;}
		
		// A cue ball scratch is a foul that skips the first-hit check; a 10 ball leaving the table
		// in the same shot is marked for respot.
		if (cueBallDroped)
		{
			setFaul(true,"key_cue_ball_scratch");
			if (tenBallOffTable)
				setRespot(true);
		}
		else
		{
			// The first cue-ball contact is judged against targetBallNo, and a wrong first ball is
			// a foul unless the shot is a push-out. Any ball leaving the table is a foul, and the
			// 10 is respotted if it was that ball.
			for (no=0;no<collisionHist.length;no++)
			{
				collisionEvt=(CCollisionWrap)collisionHist[no];
				if  (	 collisionEvt.cueBallHitOther && !firstHitDetected)
				{
					firstHitDetected=true;
					if (this.isValidFirstCueBallHit(collisionEvt))
						firstHitValid=true;
					else if (!pushOutEn)
					{
						setFaul(true, "key_invalid_hit_first");
						collisionEvt.print();
					}
					
				}
				
				if (	 collisionEvt.collisionType==E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE)
				{
					setFaul(true, "key_table_scratch");
					if (	 collisionEvt.isTenBall)
					setRespot(true);		
				}
				
			}
	
		}
		// On a push-out, a shot with no foul counts as a valid hit and a pocketed 10 is only
		// respotted; no win, pot, rail or break checks apply.
		if (pushOutEn)
		{
			if (!isFaul)
			{
			firstHitDetected=true;
			firstHitValid=true;
			}
			if (tenBallDroped)
			setRespot(true);
			
			
		}
		else
		{
		if (!firstHitDetected &&  !isFaul)
			setFaul(true,"key_no_valid_hit");
		if  (!isFaul && firstHitValid)
		{
			if (tenBallDroped )
				setGameWon(true);
			else if (noneCueBallDrop>0)
				setBallPotted(true);
		}
		
		// A legal shot needs either some rail contact or an object ball pocketed.
		if (totalRailHitCnt==0 && noneCueBallDrop==0 && !isFaul )
			setFaul(true,"key_no_rail_hit");
		
		// A 10 ball pocketed on a foul is respotted instead of winning.
		if (isFaul)
		{
			if (tenBallDroped)
			{
				setFaul(true, "key_10_ball_scratch_10_ball_respotted");
				setRespot(true);
			}
			
			
			}
			// On the first shot with no foul and nothing pocketed, at least four distinct object
			// balls must reach a rail; three is a foul.
			if  (firstShoot && !isFaul && noneCueBallDrop==0 && ballRailHitTypeCnt<4)
				setFaul(true,"key_invalid_break_shot__not_enough_rail_hit");
		}
	
		
		
		
		// Counts consecutive fouls per player: a clean shot resets the count, and reaching three
		// loses the game.
		if (isFaul)
			
			playerFouls[(int)turn]++;
		else
			playerFouls[(int)turn]=0;
		
		if (playerFouls[(int)turn]>=3)
		{	
			setFaul(true, "key_too_many_successive_faults");
			setGameLoss(true);
		}
		
		firstShoot=false;



		// A push-out with no foul opens acknowledgement for the following shot, and evaluating
		// that shot closes it.
		if (pushOutEn)
		{
			pushOutEn=false;
			if (!isFaul)
				pushOutAckedEn=true;
		}
		else if (pushOutAckedEn)
			pushOutAckedEn=false;

		// Compares the first ball hit with the first ball pocketed; for example, hitting ball 3
		// and pocketing nothing gives 3 against -1, which sets the flag.
		if (firstBallCollied!=lastBallCollied)
			combinationalShotDetected=true;
		else
			combinationalShotDetected=false;
		
		lastBallPotCnt=noneCueBallDrop;
		
		// Runs last so the base sees the final foul, pot and win flags when it updates
		// performance.
		base.evalShootResult(collisionHist, curPlayer,turn);
	}
	
	public override bool getPointWon()
	{
		return isBallPotted;
	}
	
	public override bool getValidShoot()				{			
		return(firstHitValid && !isFaul);

	}
	
	
	public override int getLastPoint()
	{
		return ((getPointWon()  )? 1 : 0);
	}
	public override bool isChangeOnGameEnd()
	{
		return(false);
	}
	
	
	public override void setTableParams(Rect rect)
	{
		base.setTableParams(rect);
		firstShootRect=rect;
		firstShootRect.width*=0.25f;
	}
	
	/// <summary>
	/// On the first shot with no foul the cue ball must lie in firstShootRect, tested on x and z;
	/// after a foul any position is allowed; otherwise no move is allowed.
	/// </summary>
	public override bool isMoveAllowed(Vector3 pos, float radius)
	{
		bool ret;
		if ( firstShoot && !isFaul) //move allowed for first put on any where 
		{
			Debug.Log("Rect: "+firstShootRect+ "pos: "+pos);
			Vector2 temp2=new Vector2((float)pos.x, (float)pos.z);
			ret=firstShootRect.Contains(temp2);	
		}
		else if (isFaul )
		{
			ret=true;
		}
		else
		{
			ret=false;	
		}
		return(ret);
	}
	
	public override void printGameType()			{
		Debug.Log ("----------> 10 Ball" );

		
		
	}
	
	public override bool isValidBall(int no)  {
		
		// Accepts indices 0 through 10 inclusive.
		return (no>=0 && no<=10);
		
		
	}
	
	public override int getCurrentBallToShoot( ) {
		return gameLogic.getBalls().getLowestActiveBallInd();
	}
	
	public override int getOtherBall() {
		return getCurrentBallToShoot();
	}
	
	public override void handleRespot()
	{
		// Puts ball 10 in free space near the rack apex, as found by gameLogic.
		Vector3 freePos= gameLogic.getRoomAround(reSpotPos);
			gameLogic.restoreBallToPos(10, freePos);
	}
	
	public override void setPushOut(bool en)
	{
		pushOutEn =en;
		
	}
	
	public override void setPushOutAck(bool ack)
	{
		
	}
	
	public override void setPushedOutAck(bool acked)
	{
		pushOutAckedEn =acked;
		
	}
	
	public override bool getPushOutAllowed()
	{
		// A push-out is offered only while shootCount equals 1.
		return (shootCount ==1  );
			
	}
	
	public override bool getPushOutAckAllowed()
	{
		return pushOutAckedEn;
	}
	
}
