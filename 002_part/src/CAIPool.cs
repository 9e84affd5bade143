using UnityEngine;
using System;

[Serializable]
public class CShootSelectParams
{
	public bool forceRail;
	public bool railEn;
	public bool validHit;

	public CShootSelectParams()
	{
		railEn=true;
		forceRail=false;
		validHit=true;
	}

	public virtual bool getForceRail()
	{
		// Forced rail is reported only when rails are enabled, so railEn=false always overrides
		// forceRail.
		bool b=railEn;//if force rail is not enabled than we dont select it
		if(b)b=forceRail;
		return b;
	}

	public virtual bool getRailEn()	{return railEn;}
	public virtual bool getValidHit()	{return validHit;}
}


[Serializable]
public class CLineTraceUnit//klasa do rejestrowania toru kuli biananej
{
	public Vector3 from=Vector3.zero;
	public Vector3 to=Vector3.zero;
	public int railNo=-1;
	public int ballNo=-1;

	public virtual void setTrace(Vector3 fromV,Vector3 toV,int rail)//private use by - CLineTrace
	{
		from=fromV;to=toV;railNo=rail;ballNo=-1;
	}
	
	public virtual void setTrace(Vector3 fromV,Vector3 toV,int rail,int ball)//private use by - CLineTrace
	{
		from=fromV;to=toV;railNo=rail;ballNo=ball;
	}
	
	public virtual float getLength()
	{
		return Vector3.Distance(from,to);
	}
}


[Serializable]
public class CLineTrace//klasa do przechowywania toru kuli
{
	public CLineTraceUnit[] traces;
	public int railCount;
	public int maxRailCnt;
	public int cushionCount;
	
	public CLib lib=new CLib();
	
	public CLineTrace(int maxRail)
	 {
		railCount=0;
		maxRailCnt=maxRail;
		traces=new CLineTraceUnit[maxRailCnt];
		cushionCount=0;
		for(int i=0;i<maxRailCnt;i++)traces[i]=new CLineTraceUnit();
	 }
	
	/*add trace to pool */
	public virtual void AddTrace(Vector3 from,Vector3 to,int rail)
	{
		// No bound check: adding more than maxRailCnt segments without reset() throws
		// IndexOutOfRangeException.
		traces[railCount].setTrace(from,to,rail);
		railCount++;
	}
	
	/*add trace to pool */
	public virtual void AddTrace(Vector3 from,Vector3 to,int rail,int ballNo)
	{
		traces[railCount].setTrace(from,to,rail,ballNo);
		railCount++;
	}
	
	public virtual CLineTraceUnit getTrace(int rail)
	{
		// Returns null for an index at or beyond railCount; a negative index is not checked and
		// throws.
		return (rail<railCount) ? traces[rail] : null;
	}
	
	public virtual void reset()
	{
		// Only the counters are cleared; old segment data stays in the preallocated units and is
		// overwritten by later AddTrace calls.
		railCount=0;
		cushionCount=0;
	} 
	
	public virtual float getPathLength()
	{
		float d=0;
		for(int i=0;i<railCount;i++)d+=traces[i].getLength();
		return d;
	}
	
	public virtual void setCushionCount(int cnt)
	{
		cushionCount=cnt;
	}
	
	public virtual Vector3 getFirstUnitDir()
	{
		// Reads slot 0 even when railCount is 0, so on an empty trace this gives the direction of
		// stale or zero data; a zero vector stays zero after Normalize.
		Vector3 dir=traces[0].to-traces[0].from;
		// Height is dropped so the direction lies in the table plane before normalizing.
		dir.y=0;
		dir.Normalize();
		return dir;
	} 
	
	public virtual Vector3 getTraceIndDir(int ind) // ind=[0,railCount]
	{
		Vector3 dir=traces[ind].to-traces[ind].from;
		dir.y=0;dir.Normalize();
		return dir;
	} 
	
	public virtual bool isLastTrace(int ind)
	{
	 	return (ind==railCount-1);
	}
	
	public virtual float getTraceAngle(int ind)
	{
		Vector3 dirA=getTraceIndDir(ind);
		// Needs ind+1 < maxRailCnt; on the last recorded segment this reads an unused or stale
		// unit.
		Vector3 dirB=getTraceIndDir(ind+1);
		return CLib.getAngleBetweenVectors(dirA,dirB);
	}
}


[Serializable]
public class CShootParams//PARAMETERS OF SINGLE SHOOT
{//0,1 atr Description
	public float force=0;					// [0,1]  hit force of the cue ball 
	public Vector3 cueBalldir=new Vector3(1,0,0);
	public Vector3 aimDir=Vector3.zero;		// 
	public Vector3 aimPos=Vector3.zero;		// position of the impact with aim ball
	//aimDir & aimPos  impact to the aim ball
	public float aimX=0;					//cue ball hit angle around Y axis (shooting around) [-32767,32768]
	public float aimY=0;					//cue ball hit gradiant (massé // tracepoint // throw up the ball)
	public float aimPitch=0;				// cueBall rotarion /Pitch/ (used for ball throw)
	public float aimYaw=0;					// cueBall rotarion /Yaw/ (used for direct shoot)
	public int ballNo;
	public float aimDist=0;					// [0,N] distance from the cue ball to the aim point near the aim ball
	public bool validHit=false;
	public bool directPotHit=false;
	public bool centerShoot=false;
	public System.Object hasRailHit=false;
	public CLineTrace lineTrace=new CLineTrace(6);//trace of the aim ball cusion form [0,5]
	public float cost=-1;
	public float prevShotTime=0; //time of aimX & aimY modete
	public float curShotTime=0;  //time of last shoot
	
	public virtual bool checkBallCollision(Vector3 dir,float dist,Collider from,Collider to)
	{
		return false;
	}
	
	public virtual bool checkHoleCollision(Vector3 dir,float dist,Collider from,Collider hole)
	{
		return false;
	}
	
	public virtual void setTrace(CLineTrace tr)
	{
		this.lineTrace=tr;
		// Marks the shot as using a rail path whenever a trace is attached; the trace is stored by
		// reference, not copied.
		this.hasRailHit=true;
	}
	
	public virtual void print()
	{
		Debug.Log("force :"+force);
		Debug.Log("aimX "+aimX);
		Debug.Log("aimY "+aimY);
		Debug.Log("prevShotTime "+prevShotTime);
		Debug.Log("curShotTime "+curShotTime);
		Debug.Log("aimPitch "+aimPitch);
	}
}

//START AASHOOTMATRIX_H---------------------------------
[Serializable]
public class CShootMatrixUnit //single ball shooting option
{
	public float angle=0;
	public float distAimBallToHole=0;
	public float distCueBallToAimBall=0;
	public float angCueBallAimBall=0;
	
	public bool shootPossible=false;
	public bool collisionCueBallToAimBall=true;
	public bool collisionAimBallToHole=true;
	public Vector3 cueDir=new Vector3(1,0,0);
	public Vector3 validHitDir;
	public Vector3 aimHoleDir=Vector3.zero;
	public Vector3 contactCenter;			// point-position of the impact with aim ball
	public Vector3 aimPos;
	public int ballNo=0;
	public float aimDist=0;
	
	//the content of this trace is rewritten all the time we compute the shoot of the ball
	public CLineTrace[]  lineTrace;
	public int traceNo=0;//pointer to the current trace
	public int traceCount=600;//max number of traces
	
	public float cost=-1; //shoot cost - multi ball

	public CShootMatrixUnit()
	{
		lineTrace=new CLineTrace[traceCount];
		// Preallocates traceCount traces of 8 segments each up front so shot search does not
		// allocate per trace.
		for(int i=0;i<traceCount;i++)lineTrace[i]=new CLineTrace(8);
		traceNo=0;
	}

	public virtual CLineTrace  getCurTrace()
	{
		return lineTrace[traceNo];
	}

	public virtual void  AddToCurTrace(Vector3 from,Vector3 to,int rail)
	{
		lineTrace[traceNo].AddTrace(from,to,rail);
	}

	public virtual void  resetTrace() //clear all traces from the shoot
	{
		traceNo=0;
		for(int i=0;i<traceCount;i++)lineTrace[i].reset();		
	}

	public virtual void  nextTrace()
	{
		// The index wraps to 0 after the last of traceCount slots, so the oldest trace is
		// overwritten rather than running past the array.
		traceNo++;	traceNo%=traceCount;
	}

	public virtual void  print()
	{
		Debug.Log("BallNo: "+ballNo+" angle: "+angle+" shootPossible: "+shootPossible+
						" cue_aim: "+collisionCueBallToAimBall+
						" aim_hole: "+collisionAimBallToHole+
						"aimD: "+distCueBallToAimBall
						);
	}
};
//END AASHOOTMATRIX_h---------------------------------------------

[Serializable]
public class CAIPool //for planning
{
	public ScGameLogicPoolGames gameLogic;
	public float ballRadius;
	public float maxDist;
	public float forceDistSlope;
	public float minForce; 
	public float cueBallRadiusScale=1.0f;
	
	public CAIPool()	
	{
		// Needs a "MainCamera" object holding ScGameLogicPoolGames at construction time; otherwise
		// Find or the cast yields null and the next line throws.
		gameLogic=(ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		// ballRadius is fixed at construction; changing cueBallRadiusScale afterwards has no
		// effect on it.
		ballRadius=cueBallRadiusScale*gameLogic.getCueBallRadius();
		maxDist=gameLogic.getTableDiagonalLength();//used for force calculations (diagonal size of table)
		// The positive test is written as !(maxDist>0) so a NaN diagonal is also replaced; the
		// tiny floor keeps forceDistSlope finite when the table reports zero or a negative length.
		if(!(maxDist>0))maxDist=0.00001f ;
		minForce=0.3f;
		// Slope is minForce per unit of diagonal, e.g. a diagonal of 3 gives 0.3/3 = 0.1 force per
		// unit, so a full-diagonal distance maps to exactly minForce.
		forceDistSlope=(minForce/maxDist);// constant value
	}

	public virtual CShootParams getShoot(CPlayer player,CGameRule gameRule,CShootSelectParams shootSelectParams)
	{
		return null;
	}
	
	public virtual void computeShootParams	
	(
		CBall 	cueBall,CBall 		aimBall,
		Collider[] 				holeColliders,
		Vector3[] 				aimPoints,
		int 					holeNo,
		CShootMatrixUnit 		shootOut		//computed shoot
	)
	{
	}
	
	public virtual CShootParams  computeAIShoot(E_TARGET_BALL_TYPE ballType,CGameRule gameRule,CShootSelectParams shootSelectParams)
	{
		return null;
	}
	
	public virtual CLineTrace lineTraceGenerate(CBall cueBall,Vector3 dir,int maxRailCnt)
	{
		return null;
	}	

	public virtual CLineTrace getLastLineTrace()
	{
		return null;
	}
	
	public virtual float getShootCost(CShootMatrixUnit shoot)
	{
		return 0;
	}
	
	public virtual void	 setMaxDist(float dist)
	{
		maxDist=dist;
		// setMaxDist does not repeat the constructor's zero guard, so a dist of zero gives an
		// infinite slope and a negative dist a negative one.
		forceDistSlope=(minForce/maxDist);
	}
	
	public virtual Vector3 getCueBallSafeDir(Vector3 pos,Vector3 dir)
	{
		return dir;
	}
	
	public virtual void placeCueBallAfterFaul()
	{
	}
	
	public virtual CShootParams makeFirstShoot()//first shoot after placeFirstCueBall
	{
		return null;
	}
}
