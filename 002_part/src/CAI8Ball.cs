/*
 * Picks a cue shot for a computer-controlled 8-ball player by testing each target ball against six
 * pocket entries with sphere casts. computeAIShoot fills a ballCount×6 matrix through
 * computeShootParams, which finds the contact point, the cut angle and any blockers. selectShoot
 * then scores the open entries with getShootCost and turns the cheapest into CShootParams through
 * evalPhysShootParams. When no pot is open, fallbacks run in turn: a plain hit found by an angle
 * sweep, bank paths traced by shootLineTraceGenerate under a time budget, any rail, and finally a
 * soft shot toward the table centre. ballRadius is a shared field that getShoot, computeAIShoot,
 * computeAIShootAfterFaul and lineTraceGenerate each overwrite before use.
 */
using UnityEngine;

[System.Serializable]
public class CAI8Ball:CAIPool
{
	Collider[] holeColliders;
	public float distCost;
	/// <summary>
	/// Weight that scales the cut angle into cost in getShootCost; with the default 120, a cut at
	/// maxShootAngle costs 120.
	/// </summary>
	public float angleCost;
	/// <summary>
	/// Largest cut angle in degrees that still counts as a possible pot; also the denominator of
	/// the angle terms in getShootCost and computeForceFromAngle.
	/// </summary>
	public float maxShootAngle;
	/// <summary>
	/// Seconds makeRailHit may spend searching for bank paths before it drops to tryToHitRail.
	/// </summary>
	public float maxRailHitTime;
	public CAI8Ball()
	{
		holeColliders = gameLogic.getHoleColliders ();
		
		distCost = 100;
		angleCost = 120;
		
		maxShootAngle = 70f;
		maxRailHitTime = 2f;	
		// Table diagonal serves as the longest distance the planner expects; it caps distances in
		// getShootCost and halves into the near-pocket test in evalPhysShootParams.
		maxDist = gameLogic.getTableDiagonalLength();
	}
	
	/// <summary>
	/// Returns true when the cue ball's straight run toward the contact point is blocked. from and
	/// to are switched off for the cast so neither ball stops it, and both are switched back on
	/// before returning.
	/// </summary>
	public virtual bool checkBallCollision(Vector3 dir, float dist, Collider from, Collider to)
	{
		bool hit = false;
		RaycastHit raycastHit = new RaycastHit ();
		float dot;
		bool railHit = false;
		Collider hitCollider = null;
		int i;
		
		from.enabled = false;
		to.enabled = false;
		
		
		dir.Normalize ();
		for (i=0;i<1;i++)
		{
			// Layer mask -5 clears bit 2 only, so every layer except layer 2 is tested.
			if (Physics.SphereCast (from.transform.position, ballRadius, dir, out raycastHit, dist, -5))
			{
				hit = true;
				dot = Mathf.Acos (Vector3.Dot (raycastHit.normal, dir));
	
				
				if (raycastHit.collider.name.Contains ("Rail"))
				{
					railHit = true;
				} else 
				if (raycastHit.collider.name.Contains ("BantC"))
				{
					railHit = true;
				}
			
				
				if (railHit)
				{
					// Angle between the surface normal and the travel direction; a head-on strike
					// gives a normal opposite to dir, so the angle is 180 and 180 minus it
					// measures how far from head-on the strike is.
					dot = Mathf.Acos (Vector3.Dot (raycastHit.normal, dir)) * Mathf.Rad2Deg;
					// A rail met at least 50 degrees off head-on within 3.1 radii of the target
					// ball is treated as passing the target rather than blocking it, so hit is
					// cleared.
					if ((Mathf.Abs (180-Mathf.Abs(dot)) >= 50) && (Vector3.Distance (to.transform.position, raycastHit.point) <= 3.1f*ballRadius ))
					{
						hit = false;
					}
				}
			}
		}
		from.enabled = true;
		to.enabled = true;
		return hit;
	}
	
	/// <summary>
	/// Returns true when the aim ball's run toward the pocket point meets something, using the
	/// default cast mask. Only the aim ball's collider is switched off for the cast.
	/// </summary>
	public virtual bool checkHoleCollision(Vector3 dir, float dist, Collider from)
	{
		bool hit = false;
		RaycastHit raycastHit = new RaycastHit ();
		float dot;
		bool railHit = false;
		
		from.enabled = false;
		
		
		
		if(Physics.SphereCast (from.transform.position, ballRadius, dir, out raycastHit, dist))
		{
			hit = true;
			if (raycastHit.collider.name.Contains ("Rail"))
			{
				railHit = true;
			} else 
				if (raycastHit.collider.name.Contains ("BantC"))
				{
					railHit = true;
				}
			if (railHit)
			{
				dot = Mathf.Acos (Vector3.Dot (raycastHit.normal, dir)) * Mathf.Rad2Deg;
				// A rail met within 3 degrees of head-on is not counted as a blocker, so a run
				// straight into the cushion at the pocket still passes.
				if (Mathf.Abs (180-Mathf.Abs(dot)) <= 3)
				{
						hit = false;
				}
			}
		}
			
		from.enabled = true;
		return hit;
	}
	
	/// <summary>
	/// Euclidean length of v, the same value as v.magnitude.
	/// </summary>
	public virtual float getMag(Vector3 v)
	{
		return Mathf.Sqrt (v.x*v.x + v.y*v.y + v.z*v.z);
	}
	 
	 
	/// <summary>
	/// Fills shootOut for one target ball and one pocket, using the ghost-ball method. The cue ball
	/// must arrive with its centre two radii behind the aim ball on the line to the pocket. Both
	/// distances are measured flat, with y zeroed. The cut angle is taken between the cue-to-ball
	/// and ball-to-pocket directions. Shots with a cut above maxShootAngle, or behind the ball (dot
	/// below zero), are marked impossible before any cast.
	/// </summary>
	public override void computeShootParams(CBall cueBall, CBall aimBall, Collider[] holeColliders, Vector3[] aimPoints,  int holeNo, CShootMatrixUnit shootOut)
	{
		
		shootOut.collisionCueBallToAimBall = true;
		shootOut.collisionAimBallToHole  = true;
		
		Vector3 distCueBallToAimBall = aimBall.rigidBody.transform.position - cueBall.rigidBody.transform.position;
		
		Vector3 distAimBallToHole = aimPoints[holeNo] - aimBall.rigidBody.transform.position;
		
		Vector3 contactCenter = Vector3.zero;
		
		Vector3 pos = Vector3.zero;
		Vector3 aimPoint = Vector3.zero;
		pos = aimPoints[holeNo];
		aimPoint = pos;
		distCueBallToAimBall.y = 0;
		distAimBallToHole.y = 0;
		float rad = ballRadius;// dist from center to edge of ball
		shootOut.distCueBallToAimBall = getMag (distCueBallToAimBall);
		shootOut.distAimBallToHole = getMag (distAimBallToHole);
		
		pos = holeColliders[holeNo].transform.position;
		pos.y = 0;
		// When the ball sits within two radii of the aim point, the direction to that point is
		// unreliable, so the hole collider's own position is used as the target.
		if (shootOut.distAimBallToHole < 2*rad)
		{
			distAimBallToHole = pos - aimBall.rigidBody.transform.position;
			distAimBallToHole.y = 0;
			shootOut.distAimBallToHole = getMag (distAimBallToHole);
			aimPoint = pos;
			Debug.Log ("Very Close to Hole: "+shootOut.distAimBallToHole);
		}
		
		contactCenter = aimBall.rigidBody.transform.position;
		
		distCueBallToAimBall.Normalize ();
		distAimBallToHole.Normalize ();
		
		float dot = Vector3.Dot (distCueBallToAimBall,distAimBallToHole);
		shootOut.angle = Mathf.Acos (dot) * Mathf.Rad2Deg;
		shootOut.ballNo = aimBall.ballNo;
		
		
		if ((dot < 0) || (shootOut.angle > maxShootAngle))
		{
			shootOut.shootPossible = false;
		}
		else
		{
			// Example: aim ball at (0,0,0), pocket direction (1,0,0), radius 0.5: the touching
			// point becomes (-0.5,0,0) and the ghost centre on the next line (-1,0,0).
			contactCenter -= rad * distAimBallToHole;
			Vector3 contactCenterNextFrame = contactCenter - rad * distAimBallToHole;
			Vector3 cueBallDir = contactCenterNextFrame - cueBall.rigidBody.transform.position;
			cueBallDir.y = 0;

			// If the cue ball is already almost at the ghost position, the direction would be near
			// zero length, so the pocket direction is used instead.
			if (cueBallDir.magnitude < ballRadius/8)
			{
				cueBallDir = distAimBallToHole;
				cueBallDir.y = 0;
			}
			float dist = getMag (cueBallDir);
			cueBallDir.Normalize ();
			shootOut.collisionCueBallToAimBall = checkBallCollision (cueBallDir, dist, cueBall.rigidBody.collider, aimBall.rigidBody.collider);
			shootOut.collisionAimBallToHole = checkHoleCollision (distAimBallToHole, shootOut.distAimBallToHole, aimBall.rigidBody.collider);
			
			// A pot counts as possible only when both legs are clear: cue ball to ghost position
			// and aim ball to pocket.
			shootOut.shootPossible = (!shootOut.collisionCueBallToAimBall) && (!shootOut.collisionAimBallToHole);
			
			shootOut.cueDir = cueBallDir;
			shootOut.aimDist = dist;
			shootOut.aimHoleDir = distAimBallToHole;
			shootOut.contactCenter = contactCenterNextFrame;
			
			shootOut.aimPos = aimPoint;
		}

		
			

	}
	
	/// <summary>
	/// Fallback that looks for any direction in which the cue ball's first contact is a target
	/// ball, without regard to pockets. For each ball it sweeps angles around the direct line,
	/// alternating positive and negative, until a cast hits that ball by name. The first success
	/// stops all loops and is turned into shot parameters.
	/// </summary>
	public virtual CShootParams makeValidHit(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, CShootMatrixUnit[,] shootMatrix)
	{
		float minAngle;
		float aimAngle;
		CShootParams shootParams = new CShootParams();
		float dist = 0;
		float angleStep = 0;
		Vector3 dir = Vector3.right;
		bool success = false;
		cueBall.rigidBody.collider.enabled = false;
	 	int ballNo = 0;
		int i;
		int j;
		int k;
		RaycastHit hit = new RaycastHit ();
		float angleDeg=0;
		CShootMatrixUnit bestShootMatrix = null;
		
		for (i=0;(i<ballCount) && (!success);i++)
		{
			for (j=0;(j<6) && (!success);j++)
			{
				ballNo = balls[i].ballNo;
				dist = shootMatrix[i,j].distCueBallToAimBall;
				// When the balls touch, the distance equals two radii and asin(1) would be 90, so
				// 90 is set directly.
				if (Mathf.Abs(dist-2*ballRadius) < 0.00001f)
				{
					minAngle = 90;
				}
				else
				{
					// Half-width of the cone of directions that can still clip the ball. Example:
					// radius 0.5 and distance 4 give asin(0.25), about 14.5 degrees, swept in 25
					// steps of about 0.58 degrees.
					minAngle = Mathf.Asin (2*ballRadius/dist)*Mathf.Rad2Deg; 
				}
				Vector3 dirCB_B = balls[i].rigidBody.transform.position - cueBall.rigidBody.transform.position;
				dirCB_B.y = 0;
				dirCB_B.Normalize();
				
				int N = 25;
				angleDeg = minAngle;
				
				angleStep = angleDeg/N;
				
				for (k=0;k<(N+1);k++)
				{
					aimAngle = k*angleStep;
					Quaternion aimQ = Quaternion.AngleAxis (aimAngle, Vector3.up);
					dir = aimQ * dirCB_B;
					
					
					// Casts reach 1.5 times the centre distance so a glancing path to the side of
					// the ball is still long enough to meet it.
					if (Physics.SphereCast(cueBall.rigidBody.transform.position, ballRadius, dir, out hit, 1.50f*dist, -5))
					{
						if (hit.collider.name == balls[i].rigidBody.name)
						{
							success = true;
							shootMatrix[i,j].validHitDir = dir;
							bestShootMatrix = shootMatrix[i,j];
							break;
						}
					}
					
					aimAngle = -k*angleStep;
					 aimQ = Quaternion.AngleAxis (aimAngle, Vector3.up);
					dir = aimQ * dirCB_B;

					
					if (Physics.SphereCast(cueBall.rigidBody.transform.position, ballRadius, dir, out hit, 1.50f*dist, -5))
					{
						if (hit.collider.name == balls[i].rigidBody.name)
						{
							success = true;
							shootMatrix[i,j].validHitDir = dir;
							bestShootMatrix = shootMatrix[i,j];
							break;
						}
					}
	
				}
			}
		}	

		// The cue ball collider was switched off before the sweep so casts start inside it without
		// hitting it; it must be re-enabled here on every path.
		cueBall.rigidBody.collider.enabled = true;

		if (success)
		{
			// Base values come from the matching matrix entry, then direction, ball, distance and
			// force are replaced with the values found by the sweep.
			shootParams = evalPhysShootParams (bestShootMatrix);
			shootParams.cueBalldir  = dir;
			shootParams.ballNo = ballNo;
			shootParams.aimDist = dist;
			shootParams.force = computeForceFromDist (shootParams.aimDist);
			shootParams.validHit = true;
			Debug.Log ("I can see the ball");
		}
		
		return shootParams;
	}
	
	/// <summary>
	/// True when target lies ahead of point along dir and within a tenth of a radius of that line.
	/// The offset is sin(angle) times the distance to target. Example: distance 10 and angle 0.001
	/// rad give about 0.01, which passes for radius 0.5 because the limit is 0.05.
	/// </summary>
	public virtual bool isLinePassToPoint(Vector3 point, Vector3 dir, Vector3 target)
	{
		Vector3 dist = target-point;
		float magnitude = dist.magnitude;
		
		dist.Normalize();
		
		float angle = Mathf.Acos (Vector3.Dot (dir, dist));
		
		float perpDist = Mathf.Sin (angle) * magnitude;
		
		return (((Mathf.Abs (perpDist) < (ballRadius*0.1f)) && (angle < Mathf.PI*0.5f))?true:false);
	}

	/// <summary>
	/// Same perpendicular distance as isLinePassToPoint without the ahead-of-point test; sin keeps
	/// it non-negative for angles from 0 to pi.
	/// </summary>
	public virtual float getDistPointFromLine(Vector3 point, Vector3 dir, Vector3 target)
	{
		Vector3 dist = target-point;
		float magnitude = dist.magnitude;
		
		dist.Normalize();
		
		float angle = Mathf.Acos (Vector3.Dot (dir, dist));
		
		float perpDist = Mathf.Sin (angle) * magnitude;
		
		return perpDist;
	}
	
	public virtual bool checkTouchingBall(Vector3 cue, Vector3 aim ,Vector3 dir)
	{
		float eps = 0.0001f;
		float dist = Vector3.Distance (cue,aim);
		float deltaDist = dist - 2 * ballRadius;
		
		Vector3 aimDir = aim - aim;
		aimDir.Normalize ();
		
		return ((((deltaDist > 0) || (-deltaDist > eps) || Vector3.Dot (dir, aimDir) >= 0) ? true: false));
	}
	
	/// <summary>
	/// Follows the cue ball along dir for at most maxRailCnt segments, reflecting off rails, and
	/// returns true when the path reaches shootMatrix.contactCenter after at least one bounce. Each
	/// segment is stored in the entry's current trace slot. With aimBallIntersect set, striking
	/// aimBall itself also ends the path with success.
	/// </summary>
	public virtual bool shootLineTraceGenerate(CBall cueBall, CBall aimBall, CShootMatrixUnit shootMatrix, Vector3 dir,int maxRailCnt, bool aimBallIntersect)
	{
		int i = 0;
		
		Vector3 dirPly = Vector3.zero;
		Vector3 contactCenter = Vector3.zero;
		
		float maxDist = 20;
		RaycastHit hit = new RaycastHit ();
		
		bool aimBallIntersectPossible = false;
		float deltaDist = 0.0001f;
		Vector3 startPos = Vector3.zero;
		Vector3 endPos = Vector3.zero;
		bool isLastReflexion = false;
		
		cueBall.rigidBody.collider.enabled = false;
		dir.y = 0;
		dirPly = dir;
		dirPly.Normalize ();
		
		contactCenter = cueBall.rigidBody.transform.position;
		isLastReflexion = false;
		for (i=0;i<maxRailCnt;i++)
		{
			startPos = contactCenter;
			// When the target point lies on the current ray, the cast is cut just short of it, so
			// a clear cast means the target is reachable on this segment.
			aimBallIntersectPossible = isLinePassToPoint (contactCenter, dirPly, shootMatrix.contactCenter);
			
			
			if (aimBallIntersectPossible)
			{
				maxDist = Vector3.Distance (contactCenter, shootMatrix.contactCenter);
				maxDist = maxDist - deltaDist;
				}  
			else  maxDist = 20;
		
			
	
			if (Physics.SphereCast (contactCenter, ballRadius, dirPly, out hit, maxDist, -5))
			{
				bool railHit  = false;
				bool endOfLine = false;
				if (hit.collider.name.Contains ("Rail")||  (hit.collider.name.Contains ("BantC")))
				{
					railHit = true;
				}
				else
				{
					if (hit.collider.name.Contains ("Circle"))
					{
						endOfLine = true;
					}
					else if (aimBallIntersect)
					{
						// Touching the aim ball directly counts as the final contact; the segment
						// is still recorded below, then the method returns true.
						if (hit.collider.name == aimBall.rigidBody.name)
						{
							aimBallIntersectPossible = false;
							isLastReflexion = true;
						}
						else
						{
							endOfLine = true;
						}
					}
					else 
					{
						endOfLine = true;
					} 
				}
				
				// Still true here only when the target was on the ray but something was hit first;
				// that obstruction ends the trace.
				if (!aimBallIntersectPossible)
				{
						// Reflect
					Vector3 hitDirection = hit.normal;
					hitDirection.y = 0;
					hitDirection.Normalize ();
					dirPly = Vector3.Reflect (dirPly, hitDirection);
					dirPly.Normalize ();
					Vector3 pos = hit.point;
					pos.y = cueBall.rigidBody.transform.position.y;
					
					// New start is the cue ball centre at contact: the hit point at cue ball
					// height, pushed back along the flattened normal by one radius plus a small
					// gap so the next cast does not start touching the same rail.
					contactCenter = pos + hitDirection*(ballRadius + deltaDist);
					
					
					
					endPos = contactCenter;
					shootMatrix.AddToCurTrace (startPos,endPos, i);
					
					if ( isLastReflexion) 
					{
						cueBall.rigidBody.collider.enabled = true;
						return true;
					}
				}
				else
				{
					endOfLine = true;
				}
				
				if (endOfLine)
					break;
					
			}
			else 
			{
				if (aimBallIntersectPossible)
				{
					// A clear line to the target on the first segment is a direct shot, which is
					// not a bank path, so the trace fails.
					if (i == 0)
					{
						break;
					}
					shootMatrix.AddToCurTrace (startPos,shootMatrix.contactCenter, i);
					cueBall.rigidBody.collider.enabled = true;
					return true;
				}
			}
		}
		cueBall.rigidBody.collider.enabled = true;
		return false;
	}
	
	/// <summary>
	/// True when the first thing the cue ball would meet along dir, within the table diagonal, is a
	/// rail or "BantC" collider.
	/// </summary>
	public virtual bool canSeeRail(CBall cueBall, Vector3 dir)
	{
		bool railHit = false;
		RaycastHit hit = new RaycastHit ();
		
		
		cueBall.rigidBody.collider.enabled = false;
		if (Physics.SphereCast (cueBall.rigidBody.transform.position, ballRadius, dir, out hit, gameLogic.getTableDiagonalLength(), -5))
		{
				
				if (hit.collider.name.Contains ("Rail")) 
				{
					railHit = true;
				}

				else if (hit.collider.name.Contains ("BantC"))
				{
					railHit = true;
				}
		}
		
		cueBall.rigidBody.collider.enabled = true;

		return railHit;
	}
	
	/// <summary>
	/// Traces the cue ball path from dir for display, with up to maxRailCnt segments. It reflects
	/// after every hit and stops after recording the segment that ends on anything other than a
	/// rail. The trace is sized one larger than maxRailCnt.
	/// </summary>
	public override CLineTrace lineTraceGenerate(CBall cueBall, Vector3 dir,int maxRailCnt)
	{
		int i = 0;
		
		Vector3 dirPly = Vector3.zero;
		Vector3 contactCenter = Vector3.zero;
		
		float maxDist = 20;
		RaycastHit hit = new RaycastHit ();
		
		bool aimBallIntersectPossible = false;
		float deltaDist = 0;
		CLineTrace lineTrace = new CLineTrace(maxRailCnt + 1);
		Vector3 startPos;
		Vector3 endPos;
		
		// Sets the shared ballRadius to the unscaled cue ball radius, which replaces the scaled
		// value set by getShoot until the next shot calculation.
		ballRadius = gameLogic.getCueBallRadius();
		cueBall.rigidBody.collider.enabled = false;
		dir.y = 0;
		dirPly = dir;
		dirPly.Normalize ();
		
		contactCenter = cueBall.rigidBody.transform.position;
		
		for (i=0;i<maxRailCnt;i++)
		{
			startPos = contactCenter;
			maxDist = 200;
			
	
			if (Physics.SphereCast (contactCenter, ballRadius, dirPly, out hit, maxDist, -5))
			{
				bool railHit  = false;
				bool endOfLine = false;
				if (hit.collider.name.Contains ("Rail")||  (hit.collider.name.Contains ("BantC")))
				{
					railHit = true;
				}
				else
				{
					if (hit.collider.name.Contains ("Circle"))
					{
						endOfLine = true;
					}
					else 
					{
						endOfLine = true;
					} 
				}
				
				// Reflect
					Vector3 hitDirection = hit.normal;
					hitDirection.y = 0;
					hitDirection.Normalize ();
					dirPly = Vector3.Reflect (dirPly, hitDirection);
					dirPly.Normalize ();
					Vector3 pos = hit.point;
					pos.y = cueBall.rigidBody.transform.position.y;
					
					contactCenter = pos + hitDirection*(ballRadius + deltaDist);
					
					
					
					endPos = contactCenter;
					lineTrace.AddTrace (startPos,endPos, i);
					
					
					
					if (endOfLine)
					{
						break;
					}
					
					
			}
			
		}
		cueBall.rigidBody.collider.enabled = true;
		return lineTrace;
	}
	
	
	/// <summary>
	/// DateTime ticks are 100 nanoseconds, so 10,000 ticks make one millisecond; e.g. 25,000 ticks
	/// give 2.
	/// </summary>
	public virtual long tickToMs(long tick)
	{
		return (long)(tick/10000f);
	}

	/// <summary>
	/// Last fallback: a soft shot at half of minForce toward the middle of the table. Table rect x
	/// maps to world x and rect y to world z.
	/// </summary>
	public virtual CShootParams centerShoot(CBall cueBall)
	{
		CShootParams shootParams = new CShootParams();
		Rect tableRect = gameLogic.getGamePly().getTableParams ();
		
		shootParams.aimDist = 0;
		shootParams.force = minForce/2f;
	
		shootParams.cueBalldir  = new Vector3(tableRect.center.x, 0, tableRect.center.y) - cueBall.rigidBody.transform.position;
		shootParams.cueBalldir.y = 0;
		shootParams.cueBalldir.Normalize();
		shootParams.centerShoot = true;
		return shootParams;				
	}
	
	/// <summary>
	/// Tries 720 directions in half-degree steps from world +x and takes the first one whose path
	/// meets a rail first, at half of minForce. If no direction qualifies it uses centerShoot.
	/// </summary>
	public virtual CShootParams tryToHitRail(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, CShootMatrixUnit[,] shootMatrix) 
	{
		
		float angleStep = 0.5f;
		Vector3 dir;
		
		float angleDeg = 0;
		CShootParams shootParams = new CShootParams();
		
		Quaternion aimQ;
		
		for (angleDeg=0;angleDeg<360;angleDeg=angleDeg+angleStep)
		{
			aimQ = Quaternion.AngleAxis (angleDeg, Vector3.up);
			dir = aimQ * new Vector3(1,0,0);
			dir.Normalize ();
			if (canSeeRail(cueBall, dir))
			{
				shootParams.aimDist = 0;
				shootParams.force = minForce/2f;
				shootParams.cueBalldir = dir;
				return shootParams;
			}
		}
		return centerShoot(cueBall);
	}
	
	
	/// <summary>
	/// Searches for bank shots in two phases under a shared time budget. The first phase aims at
	/// each ball's ghost position for each pocket entry. The second aims at 36 points two radii
	/// around each ball and accepts hitting the ball itself. Both use paths of up to three
	/// segments. Force comes from the path length of the found trace.
	/// </summary>
	public virtual CShootParams makeRailHit(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, CShootMatrixUnit[,] shootMatrix) 
	{
		
		float angleStep = 0.5f;
		float aimAngle;
		Vector3 dir;
		
		float angleDeg = 0;
		CShootParams shootParams = new CShootParams();
		
		
		int i, j;
		
		Quaternion aimQ;
		float rad = ballRadius;// dist from center to edge of ball
		
		// Start time in ticks; a second is 10,000,000 ticks, so the default 2 s budget is
		// 20,000,000 ticks.
		long pow10s = System.DateTime.Now.Ticks;
		long pow10e;
		
		
		for (i=0;i<ballCount;i++)
		{
			for (j=0;j<6;j++)
			{
				shootMatrix[i,j].resetTrace();
				for (angleDeg=0;angleDeg<360;angleDeg=angleDeg+angleStep)
				{
					aimQ = Quaternion.AngleAxis (angleDeg, Vector3.up);
					dir = aimQ * new Vector3(1,0,0);
					dir.Normalize ();
					if (shootLineTraceGenerate(cueBall, balls[i], shootMatrix[i,j], dir, 3, false))
					{
						
						shootParams.aimDist = shootMatrix[i,j].lineTrace[shootMatrix[i,j].traceNo].getPathLength();
						shootParams.force = computeForceFromDist(shootParams.aimDist);
						shootParams.cueBalldir = dir;
						shootParams.ballNo = balls[i].ballNo;
						
						shootParams.setTrace( shootMatrix[i,j].lineTrace[shootMatrix[i,j].traceNo]);
						return shootParams;
						
					}
					// Each failed direction moves to the next trace slot, so the successful path
					// is read from lineTrace[traceNo].
					shootMatrix[i,j].nextTrace();
					
					pow10e = System.DateTime.Now.Ticks;
					if (pow10e - pow10s > 10000000*maxRailHitTime)
					{
						return tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
					}
					
				}
			}
		}

		CShootMatrixUnit hitMatrix = new CShootMatrixUnit();
		for (angleDeg=0;angleDeg<360;angleDeg=angleDeg+10)
		{
			for (i=0;i<ballCount;i++)
			{
				hitMatrix.resetTrace();
				hitMatrix.contactCenter = balls[i].rigidBody.transform.position;
				aimQ = Quaternion.AngleAxis (angleDeg, Vector3.up);
				dir = aimQ * new Vector3(1,0,0);
				dir.Normalize ();
				// Target point lies two radii from the ball centre, where the cue ball centre
				// would be when touching the ball from that side.
				hitMatrix.contactCenter = hitMatrix.contactCenter + 2*dir*rad;
				
				
				for (aimAngle=0;aimAngle<360;aimAngle++)
				{
					aimQ = Quaternion.AngleAxis (aimAngle, Vector3.up);
					dir = aimQ * new Vector3(1,0,0);
					dir.Normalize ();
					if (shootLineTraceGenerate(cueBall, balls[i], hitMatrix, dir, 3, true))
					{
						
						shootParams.aimDist = hitMatrix.lineTrace[hitMatrix.traceNo].getPathLength();
						shootParams.force = computeForceFromDist(shootParams.aimDist);
						shootParams.cueBalldir = dir;
						shootParams.ballNo = balls[i].ballNo;
						
						shootParams.setTrace( hitMatrix.lineTrace[hitMatrix.traceNo]);
						return shootParams;
						
					}
					hitMatrix.nextTrace();
				
					pow10e = System.DateTime.Now.Ticks;
					if (pow10e - pow10s > 10000000*maxRailHitTime)
					{
						return tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
					}
				}
			}
		}
		return tryToHitRail(cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
		}
	
	/// <summary>
	/// Returns the entry with the smallest non-negative cost; on ties the first in ball-then-pocket
	/// order wins. If no entry qualifies it returns entry [0,0]. ballNo is written onto each entry
	/// that becomes the new minimum.
	/// </summary>
	public virtual CShootMatrixUnit getMinCostShoot(CBall[] balls, int ballCount, CShootMatrixUnit[,] shootMatrix)
	{
		int i, j;
		int minBallNo=0;
		int minHoleNo=0;
		float minCost = 1000000000000;
		
		for (i=0;i<ballCount;i++)
		{
			for (j=0;j<6;j++)
			{
				if (shootMatrix[i,j].cost >= 0)
				{
					if (minCost > shootMatrix[i,j].cost) 
					{
						minCost = shootMatrix[i,j].cost;
						shootMatrix[i,j].ballNo = balls[i].ballNo;
						
						minBallNo = i;
						minHoleNo = j;
					}
				}
			}
		}
		
		
		return shootMatrix[minBallNo,minHoleNo];
	}
	
	/// <summary>
	/// Clamps to valFrom or valTo outside the control range.
	/// </summary>
	public virtual float linearInterp(float ctrlFrom, float ctrlTo, float valFrom, float valTo, float ctrl)
	{
		float val;
	
		if (ctrl <= ctrlFrom)
			val = valFrom;
		else if (ctrl >= ctrlTo)
			val = valTo;
		else
		{
			float m = (valTo - valFrom)/(ctrlTo - ctrlFrom);
			val = valFrom + m*ctrl;
		}
		return val;
	}
	
	/// <summary>
	/// Force grows linearly from minForce by forceDistSlope per unit of distance and is capped at
	/// 1.
	/// </summary>
	public virtual float computeForceFromDist(float aimD)
	{
		float force = 0;
		float minF = minForce;
		
		force = minF  + aimD*forceDistSlope;
		if (force > 1.0f) force = 1.0f;
		return force;
	}
	
	public virtual float computeForceFromAngle(float angle)
	{
		float force = 0;
			
		// Reduces to 0.4 times angle/maxShootAngle; with the default 70, a 35-degree cut adds 0.2.
		force = 0.4f*(1- ((maxShootAngle-angle)/maxShootAngle));
		if (force > 1.0f) force = 1.0f;
		return force;
	}

	
	
	
	public virtual float computeForceFromDistAndAngle(float aimD, float angle)
	{
		float force = 0;
		force = computeForceFromDist (aimD) + computeForceFromAngle (angle);
		if (force > 1.0f) force = 1.0f;
		return force;
	}
    
	/// <summary>
	/// Builds shot parameters from a matrix entry. Force uses the cue-to-ghost distance plus the
	/// cut angle, while aimDist reports both legs summed.
	/// </summary>
	public virtual CShootParams evalPhysShootParams(CShootMatrixUnit minShoot)
	{
		CShootParams shootParams = null;
		float aimY = 0;
		float minF = minForce;
		
		 shootParams = new CShootParams();
		 shootParams.cueBalldir = minShoot.cueDir;
		 shootParams.ballNo = minShoot.ballNo;
		 shootParams.aimDist = minShoot.distCueBallToAimBall + minShoot.distAimBallToHole;
		 shootParams.cost = minShoot.cost;
					
		 shootParams.force = computeForceFromDistAndAngle (minShoot.aimDist, minShoot.angle);
		 shootParams.aimDir = minShoot.aimHoleDir;
		 shootParams.aimPos = minShoot.aimPos;
		// Near-straight shots (3 degrees or less) whose pocket leg is under half the table
		// diagonal get an aimY that rises from -0.4 at 0 degrees to 0 at 3 degrees; e.g. 1.5
		// degrees gives -0.2.
		if ((minShoot.angle <= 3f) && (minShoot.distAimBallToHole < maxDist*0.5f))
		{
			shootParams.aimY = linearInterp (0, 3f, -0.4f, 0.0f, minShoot.angle);
		}
		return shootParams;
	}
	
	/// <summary>
	/// Used when no clean pot exists. It scores every entry whose cue-to-ball leg is clear, even
	/// when the pocket leg is blocked, and plays the cheapest. If none is clear it uses
	/// makeValidHit, then makeRailHit if that fails and rails are allowed. Forced-rail requests go
	/// straight to makeRailHit.
	/// </summary>
	public virtual CShootParams selectValidShoot(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, CShootMatrixUnit[,] shootMatrix, CShootSelectParams shootSelectParams)
	{
		int i, j;
		float minDist = 10000000000;
		bool validShootPresent = false;
		CShootMatrixUnit minShoot = new CShootMatrixUnit();
		CShootParams shootParams = new CShootParams();
		
		if (shootSelectParams.getForceRail())
		{
			shootParams = makeRailHit (cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
			return shootParams;
		}
		
		for (i=0;i<ballCount;i++)
		{
			for (j=0;j<6;j++)
			{
				if (shootMatrix[i,j].collisionCueBallToAimBall == false)
				{
					validShootPresent = true;
					shootMatrix[i,j].cost = getShootCost (shootMatrix[i,j]);
				}
			}
		}
		if (validShootPresent)
		{
			minShoot = getMinCostShoot (balls, ballCount, shootMatrix);
			shootParams = evalPhysShootParams (minShoot);
			return shootParams;
		}
		
		
		
		if (validShootPresent == false)
		if (shootSelectParams.getValidHit())
		{
			shootParams = makeValidHit (cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
			if ((shootParams.validHit==false) && (shootSelectParams.getRailEn()))
				shootParams = makeRailHit (cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix);
		}
		else
		{
			return centerShoot (cueBall);
		}
		return shootParams;
	}
	
	/// <summary>
	/// Scores only entries marked shootPossible and plays the cheapest as a direct pot, setting
	/// directPotHit so callers can stop searching. Forced-rail requests and boards without a
	/// possible pot go to selectValidShoot.
	/// </summary>
	public virtual CShootParams selectShoot(CBall cueBall, CBall[] balls, int ballCount, Collider[] holeColliders, Vector3[] holeAimPoints, CShootMatrixUnit[,] shootMatrix, CShootSelectParams shootSelectParams)
	{
		int i, j;
		float minDist = 10000000000;
		bool validShootPresent = false;
		CShootMatrixUnit minShoot = new CShootMatrixUnit();
		CShootParams shootParams = new CShootParams();
		
		for (i=0;i<ballCount;i++)
		{
			for (j=0;j<6;j++)
			{
				if (shootMatrix[i,j].shootPossible)
				{
					validShootPresent = true;
					shootMatrix[i,j].cost = getShootCost (shootMatrix[i,j]);
				}
			}
		}
		if (shootSelectParams.getForceRail())
			return selectValidShoot (cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
		
		if (validShootPresent)
		{
			minShoot = getMinCostShoot (balls, ballCount, shootMatrix);
			shootParams = evalPhysShootParams (minShoot);
			shootParams.directPotHit = true;
			Debug.Log ("Selected Ball No: "+shootParams.ballNo+" Cost: "+shootParams.cost);
		}
		else
		{
			Debug.Log ("No Possible Pot: "+shootParams.ballNo);
			return selectValidShoot (cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
		}
		return shootParams;
	}
	
	/// <summary>
	/// If dir points within about four radii of a pocket aim point, rotates it about the vertical
	/// axis so the path misses that pocket; otherwise returns dir unchanged.
	/// </summary>
	public override Vector3 getCueBallSafeDir(Vector3 pos, Vector3 dir)
	{
		
		Vector3[] holeAimPoints = null;
		Vector3 aimPos = Vector3.zero;
		float dirToHoleCur = 0;
		Vector3 cuToHi;
		float cuToHiDist;
		int minInd = 0;
		float minHitAngle = 10000000000;
		float perpDist = 10000000000;
		holeAimPoints = gameLogic.getHoleAimPoints();
		int i;
		float angleRad;
		Vector3 newDir;
		float mDist = 0;
		
		for (i=0;i<6;i++)
		{
			aimPos = holeAimPoints[i];
			aimPos.y = 0;
			cuToHi = aimPos - pos;
			cuToHi.y = 0;
			
			cuToHiDist = cuToHi.magnitude;
			cuToHi.Normalize ();
			dirToHoleCur = Mathf.Acos (Vector3.Dot (dir,cuToHi))*Mathf.Rad2Deg;
			
			if (minHitAngle > dirToHoleCur)
			{
				minInd = i;
				minHitAngle = dirToHoleCur;
				// Offset is approximated by arc length, distance times angle in radians, which is
				// close for small angles.
				perpDist = cuToHiDist*Mathf.Deg2Rad*dirToHoleCur;
				mDist = cuToHiDist;
			}
		}
		
		if (perpDist <= 4*ballRadius)
		{
			// Despite its name, angleRad holds degrees. At distance mDist the rotated line is
			// shifted about five radii sideways; e.g. radius 0.5 and mDist 10 give atan(0.25),
			// about 14 degrees.
			angleRad = Mathf.Rad2Deg*Mathf.Atan(5*ballRadius/mDist);
			Quaternion aimQ = Quaternion.AngleAxis (angleRad, Vector3.up);
			newDir = aimQ * dir;
			newDir.Normalize ();
			Debug.Log ("BallDirection Changed");
			return newDir;
		}
		else
		{
			Debug.Log ("Mindist in  bounds");
		}
		return dir;
	}
	
	/// <summary>
	/// Lower cost means a better shot. The angle part is angle/maxShootAngle times angleCost; with
	/// the defaults a 35-degree cut costs 60 and a straight shot 0.
	/// </summary>
	public override float getShootCost(CShootMatrixUnit shoot)
	{
		
		float cost = 0;
		float angleScale = angleCost; 
		float distScale = 0;
		float valAngle, valDist;
		float aimDist;
		
		valAngle = (1f-(maxShootAngle - shoot.angle)/maxShootAngle)*angleScale;      
		aimDist = shoot.distAimBallToHole;
		if (aimDist > maxDist) aimDist = maxDist;
		valDist = (1f - (maxDist-aimDist)/maxDist)*distScale;      
		
		
		cost = valAngle+valDist;
		return cost;
		
	}
	
	
	/// <summary>
	/// Break shot: places the cue ball at a random point inside the first-shot rect, kept four
	/// radii from each edge and at its current height. It then aims at the pink ball at full force.
	/// </summary>
	public override CShootParams makeFirstShoot()
	{
		Vector3 pos;
		CShootParams shootParams = new CShootParams();
		pos = gameLogic.getBalls().getBallPosition (BallID.CLR_WHITE);
		Vector3 firstShootPos;
		Rect rect = gameLogic.getGamePly().getGameRule().getFirstShootRect();
		Random.seed = (int)System.DateTime.Now.Ticks;
		Vector3 newPos = new Vector3(Random.Range (rect.x + 4*ballRadius, rect.x+rect.width-4*ballRadius), 0, Random.Range (rect.y + 4*ballRadius, rect.y+rect.height-4*ballRadius));
		newPos.y = pos.y;
		gameLogic.getBalls().setBallPosition(BallID.CLR_WHITE, newPos);
		firstShootPos = gameLogic.getBalls().getBallPosition (BallID.CLR_PINK);
		shootParams.force = 1;
		shootParams.cueBalldir = firstShootPos - newPos;
		shootParams.cueBalldir.y = 0;
		shootParams.cueBalldir.Normalize ();
		return shootParams;
	}
	
	/// <summary>
	/// Sets the scaled radius used by every cast this turn, then picks the ball-in-hand, break, or
	/// normal routine.
	/// </summary>
	public override CShootParams getShoot(CPlayer player, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		CShootParams shootParams;
		
		ballRadius = cueBallRadiusScale*gameLogic.getCueBallRadius();
		
		if (gameLogic.getGamePly().isBallAtHand())
		{
			shootParams = computeAIShootAfterFaul(player.ballType, gameRule);
		}
		else if (gameLogic.getGamePly().isFirstShoot())
		{
			shootParams = makeFirstShoot();
		}
		else
		{
			shootParams = computeAIShoot(player.ballType, gameRule, shootSelectParams);
		}
		return shootParams;
	}
	
	/// <summary>
	/// Ball in hand: tries random cue ball placements inside the table inset by 1.5 radii, with
	/// plain-hit and rail fallbacks switched off, and returns the first one that gives a direct
	/// pot. Occupied positions are redrawn without counting toward the 11 tries. If none pots, the
	/// last placement is kept and planned again with both fallbacks on.
	/// </summary>
	public virtual CShootParams computeAIShootAfterFaul(E_TARGET_BALL_TYPE ballType, CGameRule gameRule)
	{
		int i = 0;
		CShootSelectParams shootSelectParams = new CShootSelectParams();
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		CShootParams shootParams = null;
		Rect tableRect;
		 
		ballRadius = cueBallRadiusScale*gameLogic.getCueBallRadius();
		tableRect = gameLogic.getGamePly().getTableParams ();
		
		tableRect.x = tableRect.x + 1.5f*ballRadius;
		tableRect.y = tableRect.y + 1.5f*ballRadius;
		tableRect.width = tableRect.width - 3*ballRadius;
		tableRect.height = tableRect.height - 3*ballRadius;
		
		shootSelectParams.railEn = false;
		shootSelectParams.validHit = false;
		i = 0;
		while (i <= 10)
		{
			Vector3 newPos = new Vector3(Random.Range (tableRect.x, tableRect.x+tableRect.width), 0, Random.Range (tableRect.y, tableRect.y+tableRect.height));
			if (gameLogic.isPositionEmpty (newPos) == false)
				continue;
			newPos.y = cueBall.rigidBody.transform.position.y;
			// The cue ball is moved directly, so the following computeAIShoot casts start from
			// this spot.
			cueBall.rigidBody.transform.position = newPos;	
			shootParams = computeAIShoot (ballType, gameRule, shootSelectParams);
			if (shootParams.directPotHit)
			{
				return shootParams;
			}
			i++;
		}
		shootSelectParams.railEn = true;
		shootSelectParams.validHit = true;
		shootParams = computeAIShoot (ballType, gameRule, shootSelectParams);
		return shootParams;
	}
	
	/// <summary>
	/// Chooses the target group, builds and fills the shot matrix, and asks selectShoot for a
	/// decision. Stripes are targeted only when the player holds stripes; solids are used for
	/// solids and for an open table. With maxShootEval at 1 a single group is evaluated.
	/// </summary>
	public override CShootParams computeAIShoot(E_TARGET_BALL_TYPE ballType, CGameRule gameRule, CShootSelectParams shootSelectParams)
	{
		CBall[] balls = null;
		int ballCount, i, j;
		int shootEvalNo;
		CBall cueBall = gameLogic.getBalls().balls[gameLogic.getBalls().cueBallInd];
		CShootMatrixUnit[,] shootMatrix = null;
		
		Collider[] holeColliders = null;
		Vector3[] holeAimPoints = null;
		
		holeColliders = gameLogic.getHoleColliders ();
		holeAimPoints = gameLogic.getHoleAimPoints ();
		CShootParams  shootParamsCurrent = null;
		CShootParams[] shootParams = null;
		E_TARGET_BALL_TYPE[] shootTypeToA = null;
		int maxShootEval = 1;
		E_TARGET_BALL_TYPE curBallType=E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_ALL;
		
		ballRadius = cueBallRadiusScale*gameLogic.getCueBallRadius();
		
		
		shootTypeToA = new E_TARGET_BALL_TYPE[2];
		
		shootParams = new CShootParams[2];
		for (i=0;i<2;i++)
			shootParams[i] = new CShootParams();
		
		if (ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
		{
			shootTypeToA[0] = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP;
			maxShootEval = 1;
		}
		else
		if (ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
		{
			shootTypeToA[0] = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID;
			maxShootEval = 1;
		}
		else // Open Table
		{
			
			shootTypeToA[0] = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID;
			maxShootEval = 1;
		}
		
		
		for (shootEvalNo=0;shootEvalNo<maxShootEval;shootEvalNo++)
		{
			curBallType = shootTypeToA[shootEvalNo];
			if (curBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
			{
				balls = new CBall[gameLogic.getBalls().getStripBallsCountOnTable8()];
				gameLogic.getBalls().getStripBalls8(balls);
			}
			else if (curBallType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
			{
				balls = new CBall[gameLogic.getBalls().getSolidBallsCountOnTable8()];
				gameLogic.getBalls().getSolidBalls8(balls);
			}
			
			ballCount = balls.Length;
			
			
			
			// last ball to Pot
			if (((ballCount == 0) ) && (gameLogic.getBalls().isBallActive(gameRule.ballBlack)))
			{
				ballCount = ballCount + 1;
				balls = new CBall[ballCount];
				balls[0] = gameLogic.getBalls().balls[gameRule.ballBlack];
			}
			
			
			
			shootMatrix = new CShootMatrixUnit[ballCount, 6];
			
			
			
			
			for (i=0;i<ballCount;i++)
			{
				for (j=0;j<6;j++)
					shootMatrix[i,j] = new CShootMatrixUnit();
			}    
			
			for (i=0;i<ballCount;i++)
			{
				for (j=0;j<6;j++)
				{
					computeShootParams(cueBall, balls[i], holeColliders, holeAimPoints, j, shootMatrix[i,j]);
				}
			}
			
			shootParams[shootEvalNo] = selectShoot(cueBall, balls, ballCount, holeColliders, holeAimPoints, shootMatrix, shootSelectParams);
			
			if (shootParams[shootEvalNo].directPotHit)
			{
				return shootParams[shootEvalNo];
			}
		
		}
		// Without a direct pot, the first result that is not a centre shot is preferred; otherwise
		// the first result is returned.
		for (i=0;i<maxShootEval;i++)
		if (shootParams[i].centerShoot == false)
		{
			return shootParams[i];
		}
		return shootParams[0];
	}
	
		
		
	
	public override CLineTrace getLastLineTrace()
	{
		return null;
	}
	
}
