/*
 * Plans an AI shot in a pool game by testing every pairing of the target ball with the six pockets
 * and picking the cheapest open cut. computeAIShoot fills a one-row matrix through
 * computeShootParams, then selectShoot and selectValidShoot choose between a direct pot, a plain
 * contact shot (makeValidHit), a rail bank (makeRailHit), a bare rail hit (tryToHitRail) or a roll
 * to the table centre (centerShoot). Most geometry tests are sphere casts from a flattened XZ
 * position. The caster's collider is switched off first so the cast cannot hit its own ball, and
 * switched back on before returning. The shared ballRadius field is set by getShoot and by
 * lineTraceGenerate, and every cast here reads it.
 */
using System;
using UnityEngine;
using Vectrosity;


[System.Serializable]
public class CAI9Ball : CAIPool
{
	/// <summary>
	/// Filled from the game logic when the object is built; the methods below use parameters of the
	/// same name instead.
	/// </summary>
	private Collider[] holeColliders;
	
	public float distCost = 100;
	/// <summary>
	/// Weight of the cut-angle term in getShootCost: a cut at maxShootAngle costs exactly this
	/// much.
	/// </summary>
	public float angleCost = 120;
	
	/// <summary>
	/// Largest cut angle in degrees that computeShootParams accepts; it also scales the angle terms
	/// of the force and cost formulas.
	/// </summary>
	public float maxShootAngle = 70;
	

	
	/// <summary>
	/// Time budget in seconds for makeRailHit's searches before it falls back to tryToHitRail.
	/// </summary>
	public float maxRailHitTime = 2;
	
	/// <summary>
	/// Reassigns the tunables here, so these values win over the field initialisers and any
	/// serialized values.
	/// </summary>
	public CAI9Ball()
	{
		holeColliders = gameLogic.getHoleColliders();
		distCost = 100;
		angleCost = 120;
		maxShootAngle = 70;
		maxRailHitTime = 2;
		
		// Upper bound for object-ball-to-pocket distances in getShootCost and in the aimY test of
		// evalPhysShootParams.
		maxDist = gameLogic.getTableDiagonalLength();		
	}
	

	/// <summary>
	/// Returns true when something blocks a sphere of ballRadius sweeping dist along dir from the
	/// from ball. Both balls' colliders are off during the cast, so neither can count as the
	/// blocker.
	/// </summary>
	virtual
	public bool checkBallCollision(Vector3 dir, float dist, Collider from, Collider to)
	{	
		bool hitSomething = false;
		RaycastHit ht = new RaycastHit();
		bool hitRail = false;
		
		from.enabled = false;
		to.enabled = false;
		
		dir.Normalize();
		
		// Mask -5 has every bit set except bit 2, so layer 2 objects are ignored.
		if (Physics.SphereCast (from.transform.position , ballRadius, dir , out ht, dist,-5))
		{	
			hitSomething = true;
			
			float angle = Mathf.Acos(Vector3.Dot(ht.normal,dir));
			if(ht.collider.name.Contains("Rail"))
				hitRail = true;
			else if(ht.collider.name.Contains("BantC"))
				hitRail = true;
						
			if(hitRail)
			{					 
				angle = Mathf.Acos(Vector3.Dot(ht.normal,dir))*Mathf.Rad2Deg;
				// A rail hit that is not close to head-on (more than 50 degrees from straight into
				// it) still counts as clear if it lands within 3.1 radii of the target ball.
				if(Mathf.Abs(180 - Mathf.Abs(angle)) >= 50)
				{					
					if(Vector3.Distance(to.transform.position,ht.point) <= 3.1f*ballRadius)
						hitSomething = false;
				}
			}
		}
		
		
		// Both colliders must be re-enabled here, or later casts and the physics would ignore
		// these balls.
		from.enabled = true;
		to.enabled = true;
		
		 		
		 
		return hitSomething;
	}
	
	/// <summary>
	/// Sweeps the object ball toward its pocket. A rail hit within 3 degrees of head-on is not
	/// counted as a blocker, while any other hit is.
	/// </summary>
	virtual
	public bool checkHoleCollision(Vector3 dir, float dist, Collider from)
	{
		bool hitSomething = false;
		RaycastHit ht = new RaycastHit();
		float angle;
		bool hitRail = false;
		
		from.enabled = false;
		
		
		if (Physics.SphereCast (from.transform.position , ballRadius, dir, out ht, dist))
		{			
			hitSomething = true;		
			
			if(ht.collider.name.Contains("Rail"))
				hitRail = true;
			else if(ht.collider.name.Contains("BantC"))
				hitRail = true;
				
			if(hitRail)
			{					 
				angle = Mathf.Acos(Vector3.Dot(ht.normal,dir))*Mathf.Rad2Deg;
				// The normal faces against dir in a head-on hit, which gives an angle near 180.
				if(Mathf.Abs(180 - Mathf.Abs(angle)) <= 3)
				{
					hitSomething = false;
				}
			}	
		}
		
		from.enabled = true;		
		
		return hitSomething;
	}
	
	/// <summary>
	/// Same result as Vector3.magnitude.
	/// </summary>
	virtual
	public float getMag(Vector3 v)
	{	
		return (Mathf.Sqrt(v.x*v.x + v.y*v.y+ v.z*v.z));
	}
	
	
	/// <summary>
	/// Fills one matrix cell for one ball and pocket: flat distances, the cut angle, the cue
	/// direction to the contact point, and whether either leg is blocked.
	/// </summary>
	public override void computeShootParams(CBall cueBall, CBall aimBall, Collider[] holeColliders, Vector3[] aimPoints, int holeNo,  CShootMatrixUnit shootOut)
	{	
		// Both legs start as blocked, so a cell rejected early by the angle test never looks open
		// to selectShoot or selectValidShoot.
		shootOut.collisionCueBallToAimBall = true;
		shootOut.collisionAimBallToHole = true;
		
		Vector3 cbToAimBall = aimBall.rigidBody.transform.position - cueBall.rigidBody.transform.position;
		Vector3 aimBallToHole = aimPoints[holeNo] - aimBall.rigidBody.transform.position;
		
		Vector3 tmp;
		Vector3 holeAimPos;
		
		tmp = aimPoints[holeNo];
		holeAimPos = tmp;
		
		
		cbToAimBall.y = 0;
		aimBallToHole.y = 0;
		
		float ballDiam = ballRadius;
		shootOut.distCueBallToAimBall = getMag(cbToAimBall);
		shootOut.distAimBallToHole =  getMag(aimBallToHole);	
		
					
		tmp = holeColliders[holeNo].transform.position;
		tmp.y = 0;
		// When the ball is within 2 radii of the aim point, the pocket collider's position is used
		// as the target instead.
		if(shootOut.distAimBallToHole < 2*ballDiam)
		{
			aimBallToHole = tmp - aimBall.rigidBody.transform.position;
			aimBallToHole.y = 0;
			shootOut.distAimBallToHole =  getMag(aimBallToHole);
			
			holeAimPos = tmp;
			 
			 
			Debug.Log("Very Close to Hole: "+shootOut.distAimBallToHole);
		}
		
			
		
		cbToAimBall.Normalize();
		aimBallToHole.Normalize();
			
		float dot = Vector3.Dot(cbToAimBall,aimBallToHole);
		shootOut.angle = Mathf.Acos(dot)*Mathf.Rad2Deg;
		
		shootOut.ballNo = aimBall.ballNo;
		
		// The cut angle is between the cue-to-ball and ball-to-pocket directions. With the default
		// limit, any cut over 70 degrees is rejected.
		if((dot < 0) || (shootOut.angle > maxShootAngle))
		{
			shootOut.shootPossible = false;
			return;
		}
						
		Vector3 aimPosition = aimBall.rigidBody.transform.position;
		
		aimPosition -= (ballDiam*aimBallToHole);
		
		// The cue ball centre at contact lies 2 radii behind the object ball, along the pocket
		// line. With the ball at (0,0,0), the pocket direction (1,0,0) and a radius of 0.5, this
		// gives (-1,0,0).
		Vector3 contactCenter = aimPosition-(ballDiam*aimBallToHole);
		Vector3 currCbDir = (contactCenter - cueBall.rigidBody.transform.position);
		currCbDir.y = 0;
		
		// If the cue ball already sits on the contact point, the pocket direction is used so the
		// cue direction does not normalise a near-zero vector.
		if(currCbDir.magnitude < ballRadius/8)
		{
			currCbDir = aimBallToHole;
			currCbDir.y = 0;
		}
				
		float distCueBallToAimBall = getMag(currCbDir);			
		currCbDir.Normalize();
		

		shootOut.collisionCueBallToAimBall = checkBallCollision(currCbDir, distCueBallToAimBall, cueBall.rigidBody.collider, aimBall.rigidBody.collider);
		
		shootOut.collisionAimBallToHole = checkHoleCollision(aimBallToHole, shootOut.distAimBallToHole, aimBall.rigidBody.collider);
		
		
		// A pot needs both legs clear.
		shootOut.shootPossible = !shootOut.collisionCueBallToAimBall && !shootOut.collisionAimBallToHole;
		shootOut.cueDir = currCbDir;
		shootOut.aimDist = distCueBallToAimBall;
		shootOut.aimHoleDir = aimBallToHole;
		shootOut.contactCenter = contactCenter;
		
		shootOut.aimPos = holeAimPos;
	}
	
	/// <summary>
	/// Looks for any direction that makes the cue ball reach a ball first, with no pocket in view.
	/// The scan stops at the first ball and pocket cell that yields one.
	/// </summary>
	virtual
	public CShootParams makeValidHit(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints,  CShootMatrixUnit[,] shootMatrix)
	{
		float step;
		float angle;		
		
		Vector3 dirToGo = new Vector3();
		
		bool hitOK = false;
		
		cueBall.rigidBody.collider.enabled = false;
		
		int objBallNo = 0;
		float aimBallDist = 0;
		
		int ballNo;
		int holeNo;
		RaycastHit ht = new RaycastHit();
		
		CShootMatrixUnit minRailShoot = null;
		
		CShootParams retShoot = new CShootParams();
		
		
		for(ballNo = 0; ballNo < ballCount && !hitOK; ballNo++)
		{												
			for(holeNo = 0; (holeNo < 6) && (!hitOK) ; holeNo++)
			{
				
				objBallNo = balls[ballNo].ballNo;
				
				
				float distBetweenBalls = shootMatrix[ballNo, holeNo].distCueBallToAimBall;
				aimBallDist = distBetweenBalls;
				// This is the half-angle of the cone of directions that still touch the ball:
				// asin(2r/d). With r=0.5 and d=4, that is about 14.5 degrees, giving steps of
				// about 0.58 degrees.
				if(Mathf.Abs(distBetweenBalls-2*ballRadius) < 0.00001f)
					angle = 90.0f;
				else	
			 		angle = Mathf.Asin((2*ballRadius)/distBetweenBalls)*Mathf.Rad2Deg;
							
			    Vector3 angleSearchDir;
				
				angleSearchDir = balls[ballNo].rigidBody.transform.position - cueBall.rigidBody.transform.position;
				angleSearchDir.y = 0;
				angleSearchDir.Normalize(); 
				
				
				int steps = 25;
				 
				step = angle/steps;			
					
				// Tries offsets 0, +step, -step, 2step, -2step and so on, up to the full
				// half-angle on each side, so directions nearer the centre line are found first.
				for(int k = 0; k < steps+1; k++)
				{				
					float angle1 = k*step;
					float angle2 = -k*step;						
					
					Quaternion quant =  Quaternion.AngleAxis(angle1,Vector3.up);					
					dirToGo = quant * angleSearchDir;
					
					// Success needs the first hit, within 1.5 times the centre distance, to carry
					// the target ball's name.
					if(Physics.SphereCast(cueBall.rigidBody.transform.position, ballRadius, dirToGo , out ht, 1.5f*distBetweenBalls,-5)) 
					{			
						if(ht.collider.name == (balls[ballNo].rigidBody.name))
						{							
							hitOK = true;
							shootMatrix[ballNo, holeNo].validHitDir = dirToGo;
							minRailShoot = shootMatrix[ballNo, holeNo];
							// Break leaves the sweep, and the hitOK condition then stops both
							// outer loops, so dirToGo still holds the direction that worked.
							break;
						}
						
					}
					
					
					quant =  Quaternion.AngleAxis(angle2,Vector3.up);					
					dirToGo = quant * angleSearchDir;
					if(Physics.SphereCast(cueBall.rigidBody.transform.position, ballRadius, dirToGo , out ht, 1.5f*distBetweenBalls,-5)) 
					{			
						if(ht.collider.name == (balls[ballNo].rigidBody.name))
						{							
							hitOK = true;
							shootMatrix[ballNo, holeNo].validHitDir = dirToGo;
							minRailShoot = shootMatrix[ballNo, holeNo];
							break;
						}
						
					}
					
					
					
								
				}
			}
		}
		
		
		cueBall.rigidBody.collider.enabled = true;
		if(hitOK)
		{
			// Starts from the cell's generic parameters, then overwrites direction, ball, distance
			// and force with the values from the sweep.
			retShoot = evalPhysShootParams(minRailShoot);
			retShoot.cueBalldir = dirToGo;
			retShoot.ballNo = objBallNo;
			retShoot.aimDist = aimBallDist;
			retShoot.force = computeForceFromDist(retShoot.aimDist);
			retShoot.validHit = true;
			Debug.Log("I can see the ball");
		}
		
		return retShoot;
	}
	
	/// <summary>
	/// True when target lies less than 0.1 radius from the ray and ahead of point. The offset is
	/// sin(angle)×distance: at a distance of 10 and an angle of 0.01 rad it is about 0.1, which
	/// with r=0.5 exceeds the 0.05 limit.
	/// </summary>
	virtual
	public bool isLinePassToPoint(Vector3 point, Vector3 dir, Vector3 target)
	{
		Vector3 pointToTarget = target-point;
		
		float n = pointToTarget.magnitude;
		
		
		pointToTarget.Normalize();
		
				
		float angleTmp = Mathf.Acos(Vector3.Dot(dir,pointToTarget));
		
		
		float hDist = Mathf.Sin(angleTmp)*n;
		
		if(Mathf.Abs(hDist) < ballRadius*0.1f && angleTmp < Mathf.PI*0.5f)
		    return true;	
		
		return false;
	}
	
	/// <summary>
	/// Same perpendicular distance as isLinePassToPoint, with no threshold. The result is never
	/// negative, because acos lies in [0, π].
	/// </summary>
	virtual
	public float getDistPointFromLine(Vector3 point, Vector3 dir, Vector3 target)
	{
		Vector3 pointToTarget = target-point;
		
		float n = pointToTarget.magnitude;
		
		
		pointToTarget.Normalize();
		
				
		float angleTmp = Mathf.Acos(Vector3.Dot(dir,pointToTarget));
		
		
		float hDist = Mathf.Sin(angleTmp)*n;
		
		return hDist;		
	}
	
	
	
	
	
	
	virtual
	public bool checkTouchingBall(Vector3 cue, Vector3 aim, Vector3 dir)
	{
		float eps = 0.0001f;
		float currDist = Vector3.Distance(cue, aim);
		float distDiff = currDist - 2*ballRadius;
				
		
		Vector3 touchDir = aim - aim;
		touchDir.Normalize();
		
		if((distDiff > 0) || (-distDiff > eps) || (Vector3.Dot(dir,touchDir) >= 0) )
		 	return true;
		
		return false;
	}
	
	
	/// <summary>
	/// Traces the cue ball as a chain of up to maxRailCnt straight segments that reflect off rails,
	/// storing them in the cell's current trace. Returns true if the chain reaches contactCenter
	/// after at least one bounce, or, when aimBallIntersect is set, if it strikes aimBall.
	/// </summary>
	virtual
	public bool shootLineTraceGenerate(CBall cueBall, CBall aimBall, CShootMatrixUnit shootMatrix, Vector3 dir, int maxRailCnt, bool aimBallIntersect)
	{
		int railCntr = 0;
		Vector3 startDir;
		startDir.x = 0;
		startDir.y = 0;
		startDir.z = 0;
		Vector3 tmpDir;
		RaycastHit ht = new RaycastHit();
		float pathRemains = 20;
		bool touchBall = false;
		float eps = 0.0001f;
		
		Vector3 line_start;
		Vector3 line_end;
		
		bool isTouching = false;
		
		cueBall.rigidBody.collider.enabled = false;
				
		dir.y = 0;
		startDir = dir;
		startDir.Normalize();		
				
		Vector3 startVec = cueBall.rigidBody.transform.position;
		isTouching = false;
		for(railCntr = 0; railCntr < maxRailCnt; railCntr++)
		{
			line_start = startVec;
			
			// When the ray passes the contact point, the cast is shortened to stop just before it,
			// so a hit means something is in the way.
			touchBall = isLinePassToPoint(startVec , startDir, shootMatrix.contactCenter);
			if(touchBall)
			{
				pathRemains = Vector3.Distance(startVec , shootMatrix.contactCenter);
				pathRemains -= eps;
			}else{
				pathRemains = 20;
			}
			
			
				
			// Otherwise casts reach 20 units.
			if (Physics.SphereCast (startVec , ballRadius, startDir , out ht, pathRemains,-5))
			{
				bool isRail = false;
				bool toExit = false;
				if(ht.collider.name.Contains("Rail"))
					isRail = true;
				else if(ht.collider.name.Contains("BantC"))
					isRail = true;
				else if(ht.collider.name.Contains("Circle"))
					toExit = true;
				else if(aimBallIntersect)
				{
					// With aimBallIntersect, hitting aimBall counts as a success even on the first
					// segment. Any other ball ends the trace.
					if(ht.collider.name == (aimBall.rigidBody.name))
					{
						touchBall = false;
						isTouching = true;
					}
					else
						toExit = true;
				}	
				else
					toExit = true;		
				
				// Something blocked the way to the contact point, so the trace stops without a
				// segment.
				if(touchBall)
				{
					toExit = true;
				}else{
					tmpDir = ht.normal;				
					tmpDir.y = 0;
					tmpDir.Normalize();
		
					startDir = Vector3.Reflect(startDir,tmpDir);
					startDir.Normalize();
					
					
					Vector3 tmpStart = ht.point;
					tmpStart.y = cueBall.rigidBody.transform.position.y;
					// ht.point lies on the hit surface. Moving it one radius plus eps along the
					// flattened normal gives the sphere centre at contact, and the next segment
					// starts there.
					startVec = tmpStart + tmpDir*(ballRadius+eps);
					line_end = startVec;
					
					shootMatrix.AddToCurTrace(line_start,line_end,railCntr);			
					
					
					// The aim-ball hit returns only after its segment is stored, so the trace ends
					// at the contact.
					if(isTouching)
					{
						cueBall.rigidBody.collider.enabled = true;
						return (true);
					}
				}
				if(toExit)
				{
					break;
				}
			}
			else
			{
				if(touchBall)
				{
					// A clear straight path on the first segment is a direct shot, not a bank, so
					// it is rejected here.
					if(railCntr == 0)
					{
						break;
					}
					shootMatrix.AddToCurTrace(line_start,shootMatrix.contactCenter,railCntr);			
					cueBall.rigidBody.collider.enabled = true;
					return true;
				}
			}
		}
		
		
		
		cueBall.rigidBody.collider.enabled = true;
		return false;
	}
	
	
	
	/// <summary>
	/// True only when the first thing a ball-sized cast meets, within one table diagonal, is a rail
	/// (a name containing Rail or BantC).
	/// </summary>
	virtual
	public bool canSeeRail(CBall cueBall, Vector3 dir)
	{
		bool retVal = false;	
		
		RaycastHit ht = new RaycastHit();
		
		cueBall.rigidBody.collider.enabled = false;
		
		if(Physics.SphereCast (cueBall.rigidBody.transform.position , ballRadius, dir , out ht, gameLogic.getTableDiagonalLength(),-5))
		{
			
			if(ht.collider.name.Contains("Rail"))
				retVal = true;
			else if(ht.collider.name.Contains("BantC"))
				retVal = true;
		}		
		
		cueBall.rigidBody.collider.enabled = true;
		
		return retVal;
	}
	
	
	/// <summary>
	/// Builds a bounce path for display with up to maxRailCnt segments. Every hit is reflected and
	/// stored, and the trace stops after the first hit that is not a rail.
	/// </summary>
	public override CLineTrace lineTraceGenerate(CBall cueBall, Vector3 dir, int maxRailCnt)
	{
		int railCntr = 0;
		Vector3 startDir;
		startDir.x = 0;
		startDir.y = 0;
		startDir.z = 0;
		Vector3 tmpDir;
		RaycastHit ht = new RaycastHit();
		float pathRemains = 20;
		float resT = 0;
		CLineTrace retVal = new CLineTrace(maxRailCnt+1);
		
		Vector3 line_start;
		Vector3 line_end;
		
		// Overwrites the shared radius with the unscaled cue ball radius. getShoot sets the scaled
		// value again at its next call.
		ballRadius = gameLogic.getCueBallRadius();
		cueBall.rigidBody.collider.enabled = false;
				
		dir.y = 0;
		startDir = dir;
		startDir.Normalize();		
		
		
		Vector3 startVec = cueBall.rigidBody.transform.position;
		for(railCntr = 0; railCntr < maxRailCnt; railCntr++)
		{
			line_start = startVec;
			
				pathRemains = 200;
			
			
				
			// A miss stores nothing and leaves the start and direction unchanged.
			if (Physics.SphereCast (startVec , ballRadius, startDir , out ht, pathRemains,-5))
			{
				bool isRail = false;
				bool toExit = false;
				
				if(ht.collider.name.Contains("Rail"))
					isRail = true;
				else if(ht.collider.name.Contains("BantC"))
					isRail = true;
				else if(ht.collider.name.Contains("Circle"))
					toExit = true;
				else	
					toExit = true;
					
				
				tmpDir = ht.normal;
				tmpDir.y = 0;
				tmpDir.Normalize();
	
				startDir = Vector3.Reflect(startDir,tmpDir);
				startDir.Normalize();
				
				Vector3 tmpStart = ht.point;
				tmpStart.y = cueBall.rigidBody.transform.position.y;
				startVec = tmpStart + tmpDir*(ballRadius + resT);
				line_end = startVec;
				retVal.AddTrace(line_start,line_end,railCntr);			
				
				if(toExit)
				{
					break;
				}
			}
		}
		
		
		
		cueBall.rigidBody.collider.enabled = true;
		return retVal;
	}
	
	/// <summary>
	/// DateTime ticks are 100 ns, so there are 10,000 per millisecond.
	/// </summary>
	virtual
	public long tickToMs(long tick)
	{
		
		return (long)(tick/10000f);		
	}
	
	/// <summary>
	/// Fallback: a soft roll toward the table centre. The Rect stores the table in XZ, so its y
	/// becomes z here.
	/// </summary>
	virtual
	public CShootParams centerShoot(CBall cueBall)
	{
		CShootParams retVal = new CShootParams();
		Rect rect = gameLogic.getGamePly().getTableParams();
		
		retVal.aimDist = 0;
		retVal.force = minForce/2;
		retVal.cueBalldir.x = rect.center.x ;
		retVal.cueBalldir.y = 0;
		retVal.cueBalldir.z = rect.center.y;
		retVal.cueBalldir -= cueBall.rigidBody.transform.position;
		
		retVal.cueBalldir.y = 0;
		retVal.cueBalldir.Normalize();
		
		retVal.centerShoot = true;
		
		return retVal;
	}
	
	/// <summary>
	/// Sweeps 720 directions, 0.5 degrees apart, around the up axis starting from +X. It returns a
	/// soft shot along the first one whose ball-sized cast meets a rail first, or a centre shot if
	/// none does.
	/// </summary>
	virtual
	public CShootParams tryToHitRail(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints,  CShootMatrixUnit[,] shootMatrix)
	{
		float step = 0.5f;
		float angle;		
		float angleTmp = 0;
		
		Vector3 dirToGo = new Vector3();
		
		
		long startMeas = System.DateTime.Now.Ticks;
		long endMeas;
				
		CShootParams retShoot = new CShootParams();
		
		int ballNo;
		int holeNo;
			
		Quaternion quant;
		
		
		angleTmp = 0;
		while (angleTmp < 360)
		{					
			quant =  Quaternion.AngleAxis(angleTmp,Vector3.up); 					
			dirToGo = quant * new Vector3(1,0,0);
			dirToGo.Normalize();
			if(canSeeRail(cueBall, dirToGo))
			{							
				retShoot.aimDist = 0;
				retShoot.force = minForce/2;
				retShoot.cueBalldir = dirToGo;
				
				return retShoot;
			}
							
			angleTmp += step;	
		}
		
		return centerShoot(cueBall);
	}
	
		
	/// <summary>
	/// Searches for a bank shot in two phases that share one deadline. Each success sets the force
	/// from the stored path length.
	/// </summary>
	virtual
	public CShootParams makeRailHit(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints,  CShootMatrixUnit[,] shootMatrix)
	{
		float step = 0.5f;
		float angle;		
		float angleTmp = 0;
		
		int ballNo = 0;
		Vector3 dirToGo = new Vector3();
		
		
		long startMeas = System.DateTime.Now.Ticks;
		long endMeas;
				
		CShootParams retShoot = new CShootParams();
		
		int holeNo;
			
		Quaternion quant;
		
		
		
		for(ballNo = 0; (ballNo < ballCount); ballNo++)
		{
			for(holeNo = 0; (holeNo < 6) ; holeNo++)
			{
				// Phase one uses the contactCenter that computeShootParams stored for each cell,
				// which it writes only for cells that pass its angle test. It tries 720 directions
				// with up to 3 segments.
				shootMatrix[ballNo, holeNo].resetTrace();
								
				angle = 0;
				while (angle < 360)
				{
					quant =  Quaternion.AngleAxis(angle,Vector3.up);							
					dirToGo = quant * new Vector3(1,0,0);
					dirToGo.Normalize();					
					
					if(shootLineTraceGenerate(cueBall, balls[ballNo], shootMatrix[ballNo, holeNo], dirToGo, 3, false))
					{																
						float dist = shootMatrix[ballNo, holeNo].lineTrace[shootMatrix[ballNo, holeNo].traceNo].getPathLength();
						retShoot.aimDist = dist;
						retShoot.force = computeForceFromDist(retShoot.aimDist);
						
						retShoot.cueBalldir = dirToGo;
						retShoot.ballNo = balls[ballNo].ballNo;					
						retShoot.setTrace(shootMatrix[ballNo, holeNo].lineTrace[shootMatrix[ballNo, holeNo].traceNo]);						
						return retShoot;
					}				
					
					// A failed attempt moves to the next trace slot, so the successful trace can
					// be read from lineTrace[traceNo].
					shootMatrix[ballNo, holeNo].nextTrace();
					endMeas = System.DateTime.Now.Ticks;
					// Ticks are 10^7 per second, so the default of 2 gives a 2 second budget
					// counted from the start of this method.
					if((endMeas - startMeas) > (10000000 * maxRailHitTime))
					{					
						return tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix);
					}
					
					angle += step;					
				}
			}
		}
		
		CShootMatrixUnit tmpRailShoot;
		tmpRailShoot = new CShootMatrixUnit();
		// Phase two places a target 2 radii from the ball in 36 directions, 10 degrees apart. For
		// each, it tries 360 cue directions 1 degree apart and accepts any trace that strikes the
		// ball itself.
		for(angle = 0; angle < 360; angle = angle + 10)
		{
			for(ballNo = 0; ballNo < ballCount; ballNo++)
			{
				tmpRailShoot.resetTrace();
				tmpRailShoot.contactCenter = balls[ballNo].rigidBody.transform.position;
				
				quant =  Quaternion.AngleAxis(angle,Vector3.up); 					
				dirToGo = quant * new Vector3(1,0,0);
				dirToGo.Normalize();		
				tmpRailShoot.contactCenter = tmpRailShoot.contactCenter + 2*dirToGo*ballRadius;

				for(angleTmp = 0; angleTmp < 360; angleTmp++)
				{					
					quant =  Quaternion.AngleAxis(angleTmp,Vector3.up); 					
					dirToGo = quant * new Vector3(1,0,0);
					dirToGo.Normalize();
					
					
									
					
					if(shootLineTraceGenerate(cueBall, balls[ballNo], tmpRailShoot, dirToGo, 3, true))
					{													
						float dist = tmpRailShoot.lineTrace[tmpRailShoot.traceNo].getPathLength();
						retShoot.aimDist = dist;
						retShoot.force = computeForceFromDist(retShoot.aimDist);
						
						retShoot.cueBalldir = dirToGo;
						retShoot.ballNo = balls[ballNo].ballNo;		
						
						retShoot.setTrace(tmpRailShoot.lineTrace[tmpRailShoot.traceNo]);
						
						return retShoot;
					}						
					
					tmpRailShoot.nextTrace();
					endMeas = System.DateTime.Now.Ticks;
					if((endMeas - startMeas) > (10000000 * maxRailHitTime))
					{					
						return (tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix));
					}
					
				}			
			}
		}
		

		
		return (tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix));
	}
	
	/// <summary>
	/// Returns the cell with the lowest non-negative cost and stamps its ball number. If no cell
	/// qualifies, cell [0,0] is returned.
	/// </summary>
	virtual
	public CShootMatrixUnit getMinCostShoot(CBall[] balls, int ballCount, CShootMatrixUnit[,] shootMatrix)
	{
		int ballNo;
		int holeNo;	
		
		int minBallIndex = 0;
		int minHoleIndex = 0;		

		
		
		float minCost = 1.0E+12f;
		
		for(ballNo = 0; ballNo < ballCount; ballNo++)
		{
			for(holeNo = 0; holeNo < 6; holeNo++)
			{
				if(shootMatrix[ballNo, holeNo].cost < 0)
					continue;
				
				if(minCost > shootMatrix[ballNo, holeNo].cost)
				{										
					minCost= shootMatrix[ballNo, holeNo].cost; 	
					shootMatrix[ballNo, holeNo].ballNo = balls[ballNo].ballNo;	

					minBallIndex = ballNo;
					minHoleIndex = holeNo;
				}
			}	
		}
		return (shootMatrix[minBallIndex,minHoleIndex]);
	}
	
	/// <summary>
	/// Clamped interpolation. The formula adds mm×ctrl, not mm×(ctrl−ctrlFrom), so it matches a
	/// true lerp only when ctrlFrom is 0, as in its call here: (0,3,−0.4,0,1.5) gives
	/// −0.4+0.1333×1.5 = −0.2.
	/// </summary>
	virtual
	public float linearInterp(float ctrlFrom, float ctrlTo, float valFrom, float valTo, float ctrl)
	{
		float retVal;
		
		if(ctrl <= ctrlFrom)
			retVal = valFrom;
		else if(ctrl >= ctrlTo)
			retVal = valTo;
		else
		{
			float mm = (valTo-valFrom)/(ctrlTo - ctrlFrom);
			retVal = valFrom + mm*ctrl;
		}
		
		return retVal;
	}	
	
	/// <summary>
	/// Linear in distance and capped at 1 at the top only.
	/// </summary>
	virtual
	public float computeForceFromDist(float aimD)
	{		
		float forceAcquired = minForce + aimD*forceDistSlope;		
		
		if(forceAcquired > 1)
			forceAcquired = 1;
			
		return forceAcquired;
	}
	
	/// <summary>
	/// Equals 0.4×angle/maxShootAngle. With the default 70, a 35 degree cut adds 0.2.
	/// </summary>
	virtual
	public float computeForceFromAngle(float angle)
	{		
		float forceAcquired = 0.4f*(1 - ((maxShootAngle-angle)/maxShootAngle));		
		if(forceAcquired > 1)
			forceAcquired = 1;
		
		return forceAcquired;
	}
	
	virtual
	public float computeForceFromDistAndAngle(float aimD, float angle)
	{		
		float forceAcquired = computeForceFromDist(aimD) + computeForceFromAngle(angle);		
		if(forceAcquired > 1)
			forceAcquired = 1;
			
		return forceAcquired;
	}
	
	/// <summary>
	/// Turns the chosen cell into shot parameters.
	/// </summary>
	virtual
	public CShootParams evalPhysShootParams(CShootMatrixUnit minShoot)
	{
		CShootParams retVal = null;
		float searchForceDelta = 0;
		
		float force;				
		
		
		force = minForce;
		
		
		retVal = new CShootParams();
		
		retVal.cueBalldir = minShoot.cueDir;
		retVal.ballNo = minShoot.ballNo;
		// The reported distance is both legs together, while the force below uses the cell's
		// aimDist (cue to contact point) plus the angle.
		retVal.aimDist = minShoot.distCueBallToAimBall + minShoot.distAimBallToHole;
		retVal.cost = minShoot.cost;
		
		retVal.force = computeForceFromDistAndAngle(minShoot.aimDist ,minShoot.angle);
		
		retVal.aimDir = minShoot.aimHoleDir;
		
		retVal.aimPos = minShoot.aimPos;
		
		// Only nearly straight shots (3 degrees or less) with the ball within half of maxDist of
		// the pocket get aimY. It runs from −0.4 at 0 degrees up to 0 at 3 degrees.
		if((minShoot.angle <= 3) && (minShoot.distAimBallToHole <  (0.5f * maxDist)))
			retVal.aimY = linearInterp(0, 3, -0.4f , 0, minShoot.angle);
			 
		return retVal;
	}
	
	/// <summary>
	/// Fallback chooser. A forced rail goes straight to makeRailHit. Otherwise it costs every cell
	/// whose cue leg is clear, even if the pocket leg is blocked.
	/// </summary>
	virtual
	public CShootParams selectValidShoot(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, 
		                                                        CShootMatrixUnit[,] shootMatrix,
		                                                        CShootSelectParams shootSelectParams)
	{
		
		
		int ballNo;
		int holeNo;	
		
		float maxColDist = 1.0E+10f;
		
	    bool foundPossibleHit = false;
		
		CShootMatrixUnit minCostShoot = new CShootMatrixUnit();				
		
		CShootParams retVal = new CShootParams();
		
		if(shootSelectParams.getForceRail())
		{
			retVal = makeRailHit(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix);
			return retVal;		
		}
		
		for(ballNo = 0; ballNo < ballCount; ballNo++)
		{
			for(holeNo = 0; holeNo < 6; holeNo++)
			{
				if(!shootMatrix[ballNo, holeNo].collisionCueBallToAimBall)
				{
					foundPossibleHit = true;
					shootMatrix[ballNo, holeNo].cost = getShootCost(shootMatrix[ballNo, holeNo]);
				}
			}	
		}
		
		if(foundPossibleHit)
		{
			minCostShoot = getMinCostShoot(balls, ballCount, shootMatrix);
			retVal = evalPhysShootParams(minCostShoot);
			return retVal;
		}
		
		
		
		if(!foundPossibleHit)
		{
			// With no clear cue leg, a plain contact shot is tried when allowed, and then a bank
			// when that fails and rails are enabled.
			if(shootSelectParams.getValidHit())
			{
				retVal = makeValidHit(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix);
				
				if(!retVal.validHit && shootSelectParams.getRailEn())
					retVal = makeRailHit(cueBall, balls, ballCount, holeColliders, holeAimPoints,  shootMatrix);
						
				return retVal;
			}
		}
		
		// Reached when validHit is off: a centre shot.
		return (centerShoot(cueBall));
	}
	
	/// <summary>
	/// Main chooser: it costs only fully open cells and takes the cheapest as a direct pot. A
	/// forced rail or no open cell goes to selectValidShoot.
	/// </summary>
	virtual
	public CShootParams selectShoot(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, 
		                                                        CShootMatrixUnit[,] shootMatrix, 
		                                                        CShootSelectParams shootSelectParams)
	{
		
		
		int ballNo;
		int holeNo;	
		
		int minBallIndex = 0;
		int minHoleIndex = 0;		
		
		float maxColDist = 1.0E+10f;
		
	    bool foundPossibleHit = false;
		
		CShootMatrixUnit minCostShoot = new CShootMatrixUnit();				
		
		CShootParams retVal = new CShootParams();
		
		for(ballNo = 0; ballNo < ballCount; ballNo++)
		{
			for(holeNo = 0; holeNo < 6; holeNo++)
			{
				if(shootMatrix[ballNo, holeNo].shootPossible)
				{
					foundPossibleHit = true;
					shootMatrix[ballNo, holeNo].cost = getShootCost(shootMatrix[ballNo, holeNo]);
				}
			}	
		}
		
		if(shootSelectParams.getForceRail())
		       retVal = selectValidShoot(cueBall,  balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
		else if(foundPossibleHit)
		{
			minCostShoot = getMinCostShoot(balls, ballCount, shootMatrix);
			retVal = evalPhysShootParams(minCostShoot);
			// computeAIShootAfterFaul and computeAIShoot check this flag to stop searching.
			retVal.directPotHit = true;
			return retVal;
		}
		else
			retVal = selectValidShoot(cueBall,  balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
		
		return retVal;
	}
	
	
	
	/// <summary>
	/// Turns dir slightly away when it heads almost straight at a pocket aim point, judged from
	/// pos.
	/// </summary>
	public override Vector3 getCueBallSafeDir(Vector3 pos, Vector3 dir)
	{
		Vector3[] holeAimPoints = null;
		Vector3 aimPos;
		float dist;
		int holeNo = 0;
		
		Vector3 holeDir;
		float angle;
		
		float maxAngleMeas = 1.0E+10f;
		
		Vector3 validHitDir;
		float deltaAngle ;		
		float height = 1.0E+10f;
		float holeDist = 0;
		
		holeAimPoints = gameLogic.getHoleAimPoints();
		for(int i = 0; i < 6; i++)		
		{
			aimPos = holeAimPoints[i];
			aimPos.y = 0;
			holeDir = aimPos - pos;
			holeDir.y = 0;
			
			dist = holeDir.magnitude;
			
			holeDir.Normalize();
			
			// Keeps the pocket with the smallest angle off dir. Both directions are flattened.
			angle = Mathf.Acos(Vector3.Dot(dir, holeDir))*Mathf.Rad2Deg;
			if(maxAngleMeas > angle)
			{
				holeNo = i;
				maxAngleMeas = angle;
				
				
				// The sideways miss is approximated by the arc length dist×angle in radians.
				height = dist*Mathf.Deg2Rad*angle;
				
				holeDist = dist;			
			}
			
		}
		
		if(height <= (4*ballRadius))
		{
			// Rotates by atan(5r/holeDist), always the same way round the up axis. With r=0.5 and
			// holeDist=10 that is about 14 degrees.
			deltaAngle =  Mathf.Rad2Deg * Mathf.Atan((5*ballRadius) / holeDist);
			Quaternion quant = Quaternion.AngleAxis(deltaAngle, Vector3.up ); 					
						
			validHitDir = quant  * (dir);
			validHitDir.Normalize();
		}
		else
		{
			validHitDir = dir;	
		}
		return validHitDir;			
	}
	
	/// <summary>
	/// Lower is better. selectShoot and selectValidShoot store this value and getMinCostShoot picks
	/// the smallest.
	/// </summary>
	public override float getShootCost(CShootMatrixUnit shoot)
	{		
		float retCost = 0;
		float angleFactor = 0;
		
		float distAimBallHolePath;			

		// Equals angle/maxShootAngle×angleCost, so a 35 degree cut with the defaults costs 60.
		retCost = ((1-((maxShootAngle-shoot.angle)/maxShootAngle))*angleCost);
		
		distAimBallHolePath = shoot.distAimBallToHole;
		if(distAimBallHolePath > maxDist)
			distAimBallHolePath = maxDist;
		

		// The distance term is multiplied by angleFactor, which is 0, so it adds nothing.
		retCost += ((1-((maxDist-distAimBallHolePath)/maxDist))*angleFactor);
		
		return retCost;
	}
	
	
	/// <summary>
	/// Break shot: moves ball 0 to a random point in the first-shot rectangle and hits full force
	/// toward ball 1.
	/// </summary>
	public override CShootParams makeFirstShoot()
	{
		Vector3 tmpCueBall;
		CShootParams retVal = new CShootParams();
		
		Vector3 otherBall = gameLogic.getBalls().getBallPosition(0);
		
		Rect rect = gameLogic.getGamePly().getGameRule().getFirstShootRect();
		
		UnityEngine.Random.seed = (int)System.DateTime.Now.Ticks;
		// Stays 4 radii inside every edge of the rectangle. The height is taken from ball 0's old
		// position.
		tmpCueBall = new Vector3(UnityEngine.Random.Range(rect.x + 4*ballRadius, rect.x + rect.width - 4*ballRadius), 0,UnityEngine.Random.Range(rect.y +  + 4*ballRadius, rect.y + rect.height - 4*ballRadius));
		tmpCueBall.y = otherBall.y;
		
		gameLogic.getBalls().setBallPosition(0, tmpCueBall);
		
		otherBall = gameLogic.getBalls().getBallPosition(1);
		
		retVal.force = 1;
		retVal.cueBalldir = otherBall - tmpCueBall;
		retVal.cueBalldir.y = 0;
		retVal.cueBalldir.Normalize();
		
		return retVal;
	}
	
	
	/// <summary>
	/// Entry point. It sets the scaled radius that every cast uses, then handles ball in hand, then
	/// the break, and otherwise plans a normal shot.
	/// </summary>
	public override CShootParams getShoot(CPlayer player, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		ballRadius = cueBallRadiusScale*gameLogic.getCueBallRadius();
		
		if(gameLogic.getGamePly().isBallAtHand())
			return computeAIShootAfterFaul(player.ballType, gameRule);
		
		if(gameLogic.getGamePly().isFirstShoot())
			return makeFirstShoot();
		
		

		return computeAIShoot(player.ballType, gameRule, shootSelectParams);			
	}
	
	/// <summary>
	/// Ball in hand: places the cue ball at random spots until one yields a direct pot, and
	/// otherwise plans with the fallbacks turned on.
	/// </summary>
	virtual
	public CShootParams computeAIShootAfterFaul(E_TARGET_BALL_TYPE ballType, CGameRule gameRule)
	{
		int searchForValidPosCnt = 0;
		CShootSelectParams shootSelectParams = new CShootSelectParams();
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		CShootParams shoot = null;
		
		Rect rect = new Rect();
		
		rect = gameLogic.getGamePly().getTableParams();
		
		// Keeps the spot 1.5 radii inside every table edge.
		rect.x += (1.5f*ballRadius);
		rect.y += (1.5f*ballRadius);
		rect.width -= (3*ballRadius);
		rect.height -= (3*ballRadius);
		
		
		shootSelectParams.railEn = false;
		shootSelectParams.validHit = false;
		searchForValidPosCnt = 0;
		// Up to 11 counted tries. A spot that isPositionEmpty rejects is drawn again without being
		// counted.
		while(searchForValidPosCnt <= 10)
		{
			Vector3 ballPos = new Vector3(UnityEngine.Random.Range(rect.x, rect.x + rect.width), 0, UnityEngine.Random.Range(rect.y, rect.y + rect.height));
			if(!gameLogic.isPositionEmpty(ballPos))
				continue;						
			ballPos.y = cueBall.rigidBody.transform.position.y;		
			// This moves the real cue ball transform, so a later fallback plan starts from the
			// last spot tried.
			cueBall.rigidBody.transform.position = ballPos;
			
			shoot = computeAIShoot(ballType, gameRule, shootSelectParams);
			
			if(shoot.directPotHit)
				return shoot;			
			
			searchForValidPosCnt++;
		}
		
		// Enables the valid-hit and rail fallbacks for the last attempt.
		shootSelectParams.railEn = true;
		shootSelectParams.validHit = true;
		shoot = computeAIShoot(ballType, gameRule, shootSelectParams);
		
		return shoot;			
				
	}
	
	/// <summary>
	/// Builds and evaluates the shot matrix for the single ball that the rule says must be struck.
	/// </summary>
	override
	public CShootParams computeAIShoot(E_TARGET_BALL_TYPE ballType, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		CBall[] balls = null;
		
		int ballIndex;
		
		Collider[] holeColliders = null;
		Vector3[] holeAimPoints = null;
		
		int ballCount;
		int holeCnt;
		
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		
		
		CShootMatrixUnit[,] shootMatrix = null;		
		
		CShootParams retVal = null;
		
		CShootParams tmpRetVal = null;		
		
		int tmpIndex = 1;
		E_TARGET_BALL_TYPE tmpTargetType;
		
		holeColliders = gameLogic.getHoleColliders();
		holeAimPoints = gameLogic.getHoleAimPoints();
				
		tmpRetVal = new CShootParams();
		
		int currBallNo = gameRule.getCurrentBallToShoot();	
		
		balls = new CBall[1];
		balls[0] = new CBall();
		
		balls[0] = gameLogic.getBalls().balls[currBallNo];	
		
		ballCount = 1;
		
		// One row for that ball and six columns, one for each pocket. Every cell is created before
		// computeShootParams writes into it.
		shootMatrix = (CShootMatrixUnit[,]) System.Array.CreateInstance(typeof(CShootMatrixUnit), ballCount,6);
		
		for(int i = 0; i < ballCount; i++)
		{
			for(int j = 0; j < 6; j++)
			{
				shootMatrix[i,j] = new CShootMatrixUnit();
			}
		}
		
		
		
	
		for(ballIndex = 0; ballIndex < ballCount; ballIndex++)
		{			
			for(holeCnt = 0; holeCnt < 6; holeCnt++)
			{
				computeShootParams(cueBall, balls[ballIndex], holeColliders, holeAimPoints,  holeCnt, shootMatrix[ballIndex, holeCnt]);
			}
		}
		
		// selectShoot may move on to the fallback searches, which read the same matrix.
		retVal = selectShoot(cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
		
		if(retVal.directPotHit)
		{
			return (retVal);
		}
		
		if(retVal.centerShoot)
			return retVal;
		
		return (retVal);
	}
	
	
	/// <summary>
	/// No trace is kept for later display, so this returns null.
	/// </summary>
	public override CLineTrace getLastLineTrace()
	{
		return null;
	}
	
}
