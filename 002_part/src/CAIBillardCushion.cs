/*
 * Plans an AI shot for a three-ball cushion billiards game. From the cue ball it sweeps many
 * candidate directions around each object ball, sphere-casts each one across the table bouncing
 * off rails and balls, and keeps the cheapest path that touches both other balls after enough rail
 * hits. getShoot and computeAIShoot choose the target and take the cushion count from the rule,
 * then call evalPossibleShoots. That drives makeShootToABall, which calls lineTraceGenerate once
 * per direction and advances the shared CShootMatrixUnit with nextTrace. decideShoot then ranks
 * the stored traces with getTraceCost, and ball colliders disabled during tracing are re-enabled
 * as each trace ends.
 */
using System;
using System.Linq;
using UnityEngine;
using Boo.Lang;
using UnityScript.Lang;


[System.Serializable]
public class CAIBillardCushion : CAIPool
{
	//C/D
	

	private Collider[] holeColliders;
	//old params var
	public float distCost; //how long does it take to shot a ball 
	/// <summary>
	/// Weight for the cut angle in getShootCost, applied to the angle as a share of maxShootAngle;
	/// with the defaults a 35 degree cut adds 60.
	/// </summary>
	public float angleCost; //extra effort needed to `cut` a ball
	/// <summary>
	/// Used as the divisor for both the angle cost and the angle force term, so an angle equal to
	/// it gives the full angle weight.
	/// </summary>
	public float maxShootAngle; //the max angle that still can shoot a ball to the hole;
										//make no sence to deal with larger angle
	public float maxRailHitTime;
	/// <summary>
	/// Stored from the constructor argument; the search itself reads the cushion count from the
	/// game rule passed to getShoot and computeAIShoot.
	/// </summary>
	public int cushionCnt;
	/// <summary>
	/// gameLogic must already be usable here, since the hole colliders and the table diagonal are
	/// read; maxDist becomes that diagonal so distance terms scale to the table.
	/// </summary>
	public CAIBillardCushion(int cushCnt){
		cushionCnt = cushCnt;

		holeColliders = gameLogic.getHoleColliders();
		
		distCost = 100;
		angleCost = 120;
		maxShootAngle = 70;
		maxRailHitTime = 5;
		maxDist = gameLogic.getTableDiagonalLength ();
		
	}

	
	
	//convert clock ticks to millisec
	public virtual long tickToMs(long tick)
	{
		// .NET ticks are 100 nanoseconds, so 10,000 ticks make one millisecond; for example
		// 25,000,000 ticks give 2500 ms.
		return (long)((float)tick /10000.0f);
	}
	
	
	//significant params
	//predict for the shot force and veolcty by distance between player ball and aim ball
	public virtual float computeForceFromDist(float aimD)
	{
		// minForce and forceDistSlope come from the base class; the force grows linearly with
		// distance and is capped at 1 but not clamped from below.
		float tmpForce = minForce + aimD * forceDistSlope;
		
		if( tmpForce >= 1) tmpForce = 1;
		return tmpForce;
		
	}
	
	//predict for the shot force and veolcty by shot angle
	public virtual float computeForceFromAngle(float angle)
	{
		// Reduces to 0.4 * angle / maxShootAngle: with maxShootAngle 70, a 35 degree cut gives 0.2
		// and a 70 degree cut gives 0.4.
		float tmpForce = 0.4f * ( 1 - (maxShootAngle - angle)/maxShootAngle );	
		
		if( tmpForce >= 1) tmpForce = 1;
		return tmpForce;
		
	}
	
	//predict for the shot force and veolcty by distance & shot angle
	public virtual float computeForceFromDistAndAngle(float aimD, float angle)
	{
		// Sums both force terms and caps the total at 1, so a long shot with a sharp cut saturates
		// at full force.
		float tmpForce = computeForceFromDist(aimD) + computeForceFromAngle(angle);
		
		if( tmpForce >= 1) tmpForce = 1;
		return tmpForce;
	}

	/// <summary>
	/// Clamps outside the control range and maps linearly inside it; for example ctrl 1.5 on 0..3
	/// mapped to -0.4..0 gives -0.2.
	/// </summary>
	public virtual float linearInterp(float ctrlFrom, float ctrlTo, float valFrom, float valTo, float ctrl){
		if( ctrl <= ctrlFrom){
			return valFrom;
		}else if( ctrl >= ctrlTo){
			return valTo;
		}else{
			//(outmax-outmin)/(inmax-inmin)*(input-inmin)+outmin
			float slope = (valTo - valFrom)/(ctrlTo - ctrlFrom);
			return valFrom + slope*(ctrl - ctrlFrom);
		}
	}

	/// <summary>
	/// Copies direction, ball, aim point and cost from a chosen matrix unit into shot parameters
	/// and derives the force from distance and cut angle.
	/// </summary>
	public virtual CShootParams evalPhysShootParams(CShootMatrixUnit minShoot){

		CShootParams tmpShootParams = null;
		float tmpCost = 0;
		
		float force = minForce;
		tmpShootParams = new CShootParams();
		tmpShootParams.cueBalldir = minShoot.cueDir;
		tmpShootParams.ballNo = minShoot.ballNo;
		// The stored aimDist is the sum of both legs, while the force below reads the unit's own
		// aimDist field.
		tmpShootParams.aimDist = minShoot.distCueBallToAimBall + minShoot.distAimBallToHole;
		
		tmpShootParams.cost = minShoot.cost;
		
		tmpShootParams.force = computeForceFromDistAndAngle(minShoot.aimDist, minShoot.angle);
		
		tmpShootParams.aimDir = minShoot.aimHoleDir;
		tmpShootParams.aimPos = minShoot.aimPos;
		
		// aimY is set only for nearly straight shots (cut of at most 3 degrees) whose object ball
		// lies within half the diagonal of the hole: 0 degrees gives -0.4, rising linearly to 0 at
		// 3 degrees. Otherwise aimY keeps its default.
		if( minShoot.angle <= 3 && (minShoot.distAimBallToHole < maxDist*0.5f))
		{
			tmpShootParams.aimY = linearInterp((float)0, (float)3, (float)-0.4, (float)0, (float)minShoot.angle);	
		}
			
		return tmpShootParams;
	}
	
	/// <summary>
	/// The cost is the cut angle as a share of maxShootAngle times angleCost, plus the hole
	/// distance as a share of maxDist times distCost. The distance is capped at maxDist, so that
	/// term never exceeds distCost. Example: a 35 degree cut with the ball half the diagonal from
	/// the hole costs 60 + 50 = 110.
	/// </summary>
	public override float getShootCost(CShootMatrixUnit shoot)
	{
		float tmpCost = 0;
		float curDist = 0;
		float curangle;
		
		tmpCost = ( 1 - (maxShootAngle - shoot.angle)/maxShootAngle )* angleCost;
		
		curDist = shoot.distAimBallToHole;
		
		if ( curDist > maxDist){
			curDist = maxDist;
		}
	
		tmpCost += (1 - (maxDist - curDist)/maxDist) * distCost;
		
		return tmpCost;

	}
	
	
	public override CShootParams getShoot(CPlayer player, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		
		CShootParams tmpShootParams = new CShootParams();
		
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		CGameRuleBillardCushion tmpGameRule = (CGameRuleBillardCushion) gameRule;
		
		// On the first shot only ball index 2 is traced as the target; later shots try both object
		// balls. In both cases a trace gets at most 8 sphere casts.
		if( gameLogic.getGamePly().isFirstShoot() ){
			tmpShootParams = evalPossibleShoots(cueBall, tmpGameRule.cushionCnt, 8, 2);
		}else
			tmpShootParams = evalPossibleShoots(cueBall,  tmpGameRule.cushionCnt, 8, -1);
		
		return tmpShootParams;
	}
	
	/// <summary>
	/// Ignores ballType and shootSelectParams and searches both object balls with up to 8 casts per
	/// trace.
	/// </summary>
	public override CShootParams computeAIShoot(E_TARGET_BALL_TYPE ballType, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		
		CShootParams tmpShootParams = new CShootParams();
		
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		CGameRuleBillardCushion tmpGameRule = (CGameRuleBillardCushion) gameRule;
		
		//find the shoot that do cushion billard				
		tmpShootParams = evalPossibleShoots(cueBall, tmpGameRule.cushionCnt, 8,-1);	
		
		return tmpShootParams;
		
	}
	
	/// <summary>
	/// Penalises the angles from getTraceAngle for the first railCount - 1 entries: under 8 degrees
	/// adds 10, strictly between 70 and 80 adds 5, over 80 adds 10, and exactly 70 or 80 adds
	/// nothing. The path length is then added, so angles 5 and 75 with a path of 3 cost 10 + 5 + 3
	/// = 18.
	/// </summary>
	public virtual float getTraceCost(CLineTrace trace){
		float curAngle;
		float cost = 0;
		for (int i = 0; i < (trace.railCount - 1); i++)
		{
			curAngle = trace.getTraceAngle(i);
			if ( curAngle < 8){
				cost += 10; //barely hit the rail
			}
			
			if ( (curAngle > 70) && (curAngle < 80)){
				cost += 5;
			}else if( curAngle > 80){
				cost += 10;
			}
		}
		return (cost + trace.getPathLength());
	}
	
			
	/// <summary>
	/// Returns the index of the cheapest trace whose cushion count reaches the requested one;
	/// failed traces carry -1 and are skipped. Because of &lt;=, the later of equally cheap traces
	/// wins, and -1 comes back when no trace qualifies.
	/// </summary>
	public virtual int decideShoot(CShootMatrixUnit shootMatrix, int cushion, int maxRailCnt){
		int traceInd;
		// Starting value far above any realistic trace cost, so the first qualifying trace always
		// replaces it.
		float minDist = 10000000000;
		int minInd = -1 ;
		float curDist;
		
		for( traceInd = 0 ;traceInd  < shootMatrix.traceNo;  traceInd ++)	
		{
			if( shootMatrix.lineTrace[traceInd].cushionCount < cushion  || shootMatrix.lineTrace[traceInd].cushionCount < 0){
				continue;
			}
			
			curDist = getTraceCost(shootMatrix.lineTrace[traceInd]);
			
			if (curDist <= minDist )
			{
				minDist = curDist;
				minInd = traceInd;
			}
		}
		
		return minInd;
	}
	
	
	//trace a possible line for cueBall to push {targetBall} to a {hole}, make least {maxRailCnt} rail hit, and bounce {cushion} times
	//use gameLogic.getBalls() to get balls and holes pos
	//if targetType == -1, compute all push ball targets	
	public virtual CShootParams evalPossibleShoots(CBall cueBall, int cushion, int maxRailCnt, int targetBall){

		
		int ball1Ind = 0;
		int ball2Ind = 0;
		
		
		Vector3 ball1Pos;//not cueBall - nearBall
		Vector3 ball2Pos;
		Vector3 nearBallPos;
		
		int nearBallInd;
		int farBallInd;
		
		
		Vector3 cueBallPos;
		
		//decide which ball is near cueball
		ballRadius = gameLogic.getCueBallRadius();
		
		// The object balls follow from the cue ball number: cue 0 uses balls 1 and 2, and cue 1
		// uses 0 and 2. Any other number leaves both indices at 0.
		if( cueBall.ballNo == 0){
			
			ball1Ind = 1;
			ball2Ind = 2;
		}else if ( cueBall.ballNo == 1){
			ball1Ind = 0;
			ball2Ind = 2;
		}
		
		
		ball1Pos = gameLogic.getBalls().getBallPosition(ball1Ind);		
		ball2Pos = gameLogic.getBalls().getBallPosition(ball2Ind);
		
		cueBallPos = cueBall.rigidBody.transform.position;
		
		float nearBallDist;
		float farBallDist;
		
		nearBallDist = Vector3.Distance(ball1Pos, cueBallPos);
		farBallDist = Vector3.Distance(ball2Pos, cueBallPos);
		
		// On equal distances ball2 counts as near; nearBallPos is used only by the fallback shot
		// below.
		if( nearBallDist < farBallDist){
			nearBallPos = ball1Pos;
			nearBallInd = ball1Ind;
			farBallInd = ball2Ind;
		}else{
			nearBallPos = ball2Pos;
			nearBallDist = farBallDist;
			nearBallInd = ball2Ind;
			farBallInd = ball1Ind;
		}
		
		//computed all traces from cueBall
		
		CShootMatrixUnit tmpShoot = new CShootMatrixUnit();
		CShootParams tmpOutputShoot = new CShootParams();
		
		
		
		// With -1, both object balls are traced into the same matrix, near ball first, so
		// decideShoot compares all their traces together.
		if(targetBall == -1){
			
			makeShootToABall(cueBall, nearBallInd, cushion, maxRailCnt, tmpShoot);
			
			makeShootToABall(cueBall, farBallInd, cushion, maxRailCnt, tmpShoot);
			
			
		}else{
			makeShootToABall(cueBall, targetBall, cushion, maxRailCnt, tmpShoot);
		}

		int traceInd = decideShoot(tmpShoot, cushion, maxRailCnt);
		if ( traceInd >= 0){
			
			tmpOutputShoot.lineTrace = tmpShoot.lineTrace[traceInd];
			tmpOutputShoot.cueBalldir = tmpOutputShoot.lineTrace.getFirstUnitDir();
			
			// Uses 80 percent of the distance-based force for the whole path length.
			tmpOutputShoot.force = 0.8f * computeForceFromDist(tmpOutputShoot.lineTrace.getPathLength());
			
			tmpOutputShoot.hasRailHit = true;
		}else{
			
			//can't find any shoot, give a random bad shoot
			tmpOutputShoot.force = 0.5f;
			// With no qualifying trace, the cue ball is aimed at the nearer object ball at half
			// force, turned about the vertical axis by a random whole number of degrees from -5 to
			// 4.
			Vector3 dir = nearBallPos - cueBallPos;
			dir.Normalize();
			
			
			Quaternion deltaRotation = Quaternion.AngleAxis(UnityEngine.Random.Range(-5,5), Vector3.up);

			dir = deltaRotation * dir;
			
			tmpOutputShoot.cueBalldir = dir;
			tmpOutputShoot.cueBalldir.Normalize();
		}
		
		return tmpOutputShoot;
	}
	

	//for any position, try to shot a ball to target hole	
	public virtual void makeShootToABall(CBall cueBall, int ball, int cushion, int maxRailCnt, CShootMatrixUnit shootMatrix){
		// Fills the matrix with traces whose start directions fan out on both sides of the line
		// from the cue ball to the given ball.
		Vector3 ballPos = new Vector3 (0, 0, 0);
		Vector3 lastTraceTarget;
		Vector3 cueBallPos;

		CShootParams tmpShootParams = new CShootParams();

		ballRadius = gameLogic.getCueBallRadius();
		ballPos = gameLogic.getBalls().getBallPosition(ball);
		cueBallPos = cueBall.rigidBody.transform.position;
		
		float curDist = 0;
		
		curDist = Vector3.Distance(cueBallPos , ballPos);
		
		// The distance is floored at 0.00001 so the division below never divides by zero.
		if (curDist <= 0.00001f){
			curDist = 0.00001f;
		}
		
		float angleRad = 2* ballRadius / curDist;
		
		// asin(2r/d) in degrees is the widest angle off the centre line at which the cue ball
		// still touches the object ball. Example: r 0.03 and d 0.6 give a ratio of 0.1, about 5.74
		// degrees, so the sweep runs from about 0.86 to 4.3 degrees in steps of about 0.034. If d
		// is below 2r, Asin returns NaN and the loop does not run.
		float totalAngle = 57.29578f * Mathf.Asin( angleRad );
		int N = 100;
		float maxAngle = totalAngle*0.75f;
		float minAngle = totalAngle*0.15f;
		float deltaAngle;
		
		
		deltaAngle = ( maxAngle - minAngle)  / N ;
		
		Vector3 cueBallToTarget = ballPos - cueBallPos;
		// Flattened onto the table plane so that rotations about Vector3.up stay horizontal.
		cueBallToTarget.y = 0;
		
		cueBallToTarget.Normalize();

		Vector3 testShootDir;
		CLineTrace outTrace = null;
		
		Quaternion deltaRotation;
		
		//made angle from (0, maxAngle)
		bool deltaAngleIsPositive = false;
		// Each step traces the same angle on both sides of the centre line, about 200 traces in
		// total. nextTrace after each one gives every direction its own slot.
		for (float curAngle = minAngle; curAngle < maxAngle; curAngle += deltaAngle )
		{
			deltaRotation = Quaternion.AngleAxis(curAngle, Vector3.up);
			testShootDir = deltaRotation * cueBallToTarget;
			
			testShootDir.Normalize();
			
			
			lineTraceGenerate(cueBall, testShootDir, cushion, maxRailCnt, shootMatrix);
			
			shootMatrix.nextTrace();
			
			deltaRotation = Quaternion.AngleAxis(-curAngle, Vector3.up);
			testShootDir = deltaRotation * cueBallToTarget;
			
			testShootDir.Normalize();	
			
			lineTraceGenerate(cueBall, testShootDir, cushion, maxRailCnt, shootMatrix);
			
			shootMatrix.nextTrace();
			
		}
		
	}
	
	/// <summary>
	/// Returns the first of the digits 0 to 3 found in the name, checked in that order, so a name
	/// holding both 1 and 3 gives 1; a name with none gives -1.
	/// </summary>
	public virtual int getRailNo(string name){
		
		if(name.Contains("0")) return 0;
		else if(name.Contains("1")) return 1;
		else if(name.Contains("2")) return 2;
		else if(name.Contains("3")) return 3;
		
		else
			return -1;
	}
	
	
	
	/// <summary>
	/// Turns the path toward the target point when that direction lies within 10 degrees of newDir,
	/// and otherwise keeps newDir. Both must be unit vectors for the Acos of their dot product to
	/// be an angle.
	/// </summary>
	public virtual Vector3 forwardToPointIfPossible(Vector3 newDir, Vector3 newPoint, Vector3 targetPoint){
		
		Vector3 outDir ;
		float curAngle;
		
		float maxAngle = 10;
		outDir = targetPoint - newPoint;
		outDir.Normalize();
		
		curAngle = 57.29578f * Mathf.Acos (Vector3.Dot(newDir,outDir));
		if ( Mathf.Abs(curAngle) > maxAngle)
			return newDir;
		
		return outDir;
	}
	
	
	 
	/// <summary>
	/// Sphere-casts a ball-sized shape from the cue ball along dir, at most maxRailCnt times, and
	/// adds one segment to the current trace for each rail or ball hit. A rail reflects the
	/// direction; an object ball sends the cue ball along the tangent line. The trace gets its
	/// rail-hit count as cushion count only when both object balls were hit, and -1 otherwise.
	/// </summary>
	public virtual void lineTraceGenerate( CBall cueBall, Vector3 dir, int cushion, int maxRailCnt, CShootMatrixUnit shootMat)
	{
		ballRadius = gameLogic.getCueBallRadius();
		
		int railBounceInd = 0;
		
		Vector3 tmpDir = dir;
		float maxRayDist = 20; 
		RaycastHit tmpHit = new RaycastHit();
		bool foundTesBall = false;

		// Each new start point sits this far beyond one radius off the hit surface, so the next
		// cast does not begin inside the collider just hit.
		float backOffDist = 0.001f * ballRadius;

		Vector3 newPoint, newPoint2;
		int railCounter = 0;
		bool traceSegAdded = false;

		bool foundTestBall = false;
		bool foundNextBall = false;
		bool foundCushion = false;
		bool foundBall = false;

		int railNo = 0;
		int testBallNo = -1;

		CLib lib = new CLib();
		
		int ball1Ind = 0;
		int ball2Ind = 0;
		
		// The cue ball collider stays off for the whole trace so the casts never hit the ball they
		// start from; it and both object balls are re-enabled at the end.
		gameLogic.getBalls().getCueBallRigidBody().collider.enabled = false;
		
		//find non-cueball 
		//decide which ball is near cueball
		if( cueBall.ballNo == 0){
			
			ball1Ind = 1;
			ball2Ind = 2;
		}else if ( cueBall.ballNo == 1){
			ball1Ind = 0;
			ball2Ind = 2;
		}
		
		cueBall.rigidBody.collider.enabled = false;
		tmpDir.y = 0;
		tmpDir.Normalize();

		//trace the shoot, stop at found cushioncnt is enough
		//do trace according given dir from cuebal
		Vector3 cueBallPos = cueBall.rigidBody.transform.position;
		
		
		for( ; railBounceInd <maxRailCnt;railBounceInd++)
		{
			//mark as default not found 
			foundCushion = false;
			foundBall = false;
			newPoint = cueBallPos;
			traceSegAdded = false;
			maxRayDist = 200;

			// Each cast runs up to 200 units from the current point; colliders whose name contains
			// the rail marker count as rails, and every hit raises railCounter.
			if( Physics.SphereCast(cueBallPos, ballRadius, tmpDir, out tmpHit, maxRayDist, Physics.DefaultRaycastLayers ))
			{
				//hit rail
				if( tmpHit.collider.name.Contains("BantC") ){
					//record cushion count
					railNo = getRailNo(tmpHit.collider.name);
					
					railCounter ++;
					foundCushion = true;
					
					
				}else{
					 //hit pool object
					//if hit test ball
					testBallNo = lib.getBallNoFromName(tmpHit.collider.name); 
					
					if( testBallNo >= 0){
						
						// The hit ball's collider is switched off so later casts pass through it
						// and the path can continue beyond it.
						gameLogic.getBalls().getRigidBody(testBallNo).collider.enabled = false;
						
						if( testBallNo == ball1Ind){
							foundTestBall = true;
						}else if( testBallNo == ball2Ind){
							foundNextBall = true;
						}
						
						foundBall = true;
					}	
					
				}
				
				
				Vector3 newDirection = tmpDir;
				
				Vector3 newBallNormalPos;
				Vector3 normalDir;
				
				normalDir = tmpHit.normal;
				normalDir.y = 0;
				normalDir.Normalize();
				
				if(foundCushion)
				{
					newDirection = Vector3.Reflect(tmpDir, normalDir);
					
					//makeup a point to norlisz the vector
					newDirection.Normalize();
					//set y of cueballpos
					
					
					
					
					newBallNormalPos = tmpHit.point;
					
					newBallNormalPos.y = cueBall.rigidBody.transform.position.y;
					
					// The next cast starts at the contact point, raised to the cue ball's height
					// and pushed out along the rail normal by a radius plus the back-off.
					newPoint = newBallNormalPos + normalDir * (ballRadius + backOffDist);
					
					newPoint2 = newPoint ;
					
					shootMat.AddToCurTrace(cueBallPos, newPoint2, railNo);
					traceSegAdded = true;
					
				}else if ( foundBall ){
					
					// The two cross products leave the part of tmpDir perpendicular to the contact
					// normal, which is the tangent line along which the cue ball leaves the object
					// ball.
					Vector3 right = Vector3.Cross(-normalDir, tmpDir);
					
					newDirection = Vector3.Cross(right, -normalDir);
					
					newDirection.Normalize();
					
					newBallNormalPos = tmpHit.point;
					
					newPoint = newBallNormalPos + normalDir * (ballRadius + backOffDist);
					
					
					newBallNormalPos.y = cueBall.rigidBody.transform.position.y;
					
					newPoint2 = newPoint;
					
					// Ball segments carry the last rail number seen, or 0 if no rail has been hit
					// yet.
					shootMat.AddToCurTrace(cueBallPos, newPoint2, railNo);
					traceSegAdded = true;
				}
				
				
				
				if( traceSegAdded == true){
					
					// Once enough rails are hit, the direction is nudged toward the object ball
					// still needed: ball2 after ball1 was hit, else ball1.
					if ( railCounter >= cushion )
					{
						Vector3 goodBallPos;
						
						if ( foundTestBall )
						{
							goodBallPos  = gameLogic.getBalls().getBallPosition (ball2Ind);
						}else{
							goodBallPos  = gameLogic.getBalls().getBallPosition (ball1Ind);
						}
						
						newDirection = forwardToPointIfPossible(newDirection, newPoint, goodBallPos);
					}
					
					// Stops as soon as both object balls have been hit, in either order.
					if( foundTestBall ){
						if( foundNextBall ){
							
							foundTesBall = true;
							break;
						}	
					}
					
				}		
				
				//cast to next ball
				cueBallPos = newPoint;
				tmpDir = newDirection;
				
			}
			
		}
		
		cueBall.rigidBody.collider.enabled = true;
		
		if ( foundTesBall){
			shootMat.getCurTrace().setCushionCount(railCounter);
			
		}else{
			shootMat.getCurTrace().setCushionCount(-1);
		}	
			
		
		//enable balls
		gameLogic.getBalls().getCueBallRigidBody().collider.enabled = true; 
		gameLogic.getBalls().getRigidBody(ball1Ind).collider.enabled = true;
		gameLogic.getBalls().getRigidBody(ball2Ind).collider.enabled = true;
		
	}
}
