/*
 * Keeps every ball of the table in one array indexed by ball number, tracks which ball is the cue
 * ball, and answers lookups and counts of striped and solid balls using the eight-ball rule. A
 * ball counts as active only while both its collider and renderer are enabled; the queries,
 * freezing and position snapshots that walk all balls skip inactive ones. setBall or addBall must
 * fill a slot with its rigidbody before that ball's position or physics calls are used.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CBallStore {
	//C/D
	public CBall[] balls;
	public int ballCount;
	public int cueBallInd;
	public Rigidbody cueBall; //reference to the cueBall balls[cueBallInd].rigidBody;
	
	public int otherBallNo;
	
	/// <summary>
	/// Used only to classify ball numbers as striped or solid.
	/// </summary>
	public CGameRule8Ball gamerule8;
	/// <summary>
	/// Every slot gets an empty CBall so setBall can write into it; the cue ball index starts at 0
	/// and the other ball at 1.
	/// </summary>
	public CBallStore( int ballCnt){
		
		gamerule8 = new CGameRule8Ball();
		cueBall = new Rigidbody();
		ballCount = ballCnt;
		
		balls = new CBall[ballCnt];
		
		this.cueBallInd = 0;
		
		Debug.Log("Ball Store Init With: " + ballCnt);
		
		otherBallNo = 1;
		
		for ( int i = 0; i < ballCount; i++) {
			
			balls[i] = new CBall();
			
			if( balls[i] == null)
				Debug.Log("balls[i] == null");
			
		}		
			
	}
	
	public virtual void setBall(int no, Rigidbody body){
		
		balls[no].setBall(no, body);
		// Keeps the cueBall reference in step when the registered ball is the current cue ball.
		if( no == cueBallInd)
			cueBall = balls[no].rigidBody;
	}	
	
	public virtual Rigidbody getRigidBody(int no){
		return balls[no].rigidBody;
	}
	
	public virtual Rigidbody getCueBallRigidBody(){
		return cueBall.rigidbody;
	}
	
	public virtual CPoolObjectTransform getInitPose(int ball_no){
		return balls[ball_no].ballInitPose;
	}
	
	
	public virtual bool isBallActive(int ball_no){
		return getRigidBody(ball_no).collider.enabled && getRigidBody(ball_no).renderer.enabled;
	}
	
	public virtual void addBall(Rigidbody body){
		// The body's name must parse to a valid index; for example a body named 5 fills slot 5.
		int no = UnityBuiltins.parseInt(body.name);
		
		setBall(no, body);
	}
	
	
	
	/// <summary>
	/// Returns the lowest active striped ball number, or -1 when none remains.
	/// </summary>
	public virtual int getStripBallLowestNumber(){
		int j = 0;
		for (j = 0; j < ballCount; j++) {
			
			if( isBallActive(j) && gamerule8.isStripBall(j) ){
				return j;
			}
		}
		
		return -1;
	}
	
	public virtual int getSolidBallLowestNumber(){
		
		int j = 0;
		for (j = 0; j < ballCount; j++) {
			
			if( isBallActive(j) && gamerule8.isSolidBall(j) ){
				return j;
			}
		}
		
		return -1;
	} 
	
	public virtual int getStripBallsCountOnTable8(){
		int retlen = 0;
		for (int j = 0; j < ballCount; j++) {
			
			if( isBallActive(j) && gamerule8.isStripBall(j) ){
				retlen++;
			}
		}
		
		return retlen;
	}
	
	public virtual int getSolidBallsCountOnTable8(){
		int retlen = 0;
		for (int j = 0; j < ballCount; j++) {
			
			if( isBallActive(j) && gamerule8.isSolidBall(j) ){	
				retlen++;
			}
		}
		return retlen;
	}
	
	
	
	/// <summary>
	/// Writes active striped balls into x from index 0 in ball order. x needs room for
	/// getStripBallsCountOnTable8 entries, and slots past them keep their earlier contents.
	/// </summary>
	public virtual CBall[] getStripBalls8( CBall[]  x){
		
		int tmpInd = 0;
        
        for (int j = 0; j < ballCount; j++) {
			if( isBallActive(j) && gamerule8.isStripBall(j) ){
				x[tmpInd] = balls[j];
				tmpInd  ++;
			}
		}		
		return x;
	}
	
	public virtual CBall[]  getSolidBalls8(CBall[]  x){
		
		int tmpInd = 0;
        
        for (int j = 0; j < ballCount; j++) {
			if( isBallActive(j) && gamerule8.isSolidBall(j) ){
				x[tmpInd] = balls[j];
				tmpInd  ++;
			}
		}		
		return x;
	}
	
	
	
	
	
	
	public virtual void setCueBallInd(int ind){
		
		// Switches the new cue ball to discrete collision detection and moves both the index and
		// the cueBall reference so they stay consistent.
		balls[ind].rigidBody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		this.cueBallInd = ind;
		this.cueBall = balls[ind].rigidBody;
	}
	
	public virtual CBall getCueBall(){
		return balls[cueBallInd];
	}
	
	public virtual int getCueBallInd(){
		return cueBallInd;
	}
	
	public virtual void storeLastPosition(int ind){
		balls[ind].storeLastPosition();
	}
	
	public virtual void storeLastVelocity(int ind){
		balls[ind].storeLastVelocity();
	}
	
	public virtual Vector3 getLastVelocity(int ind){
		return balls[ind].getLastVelocity();
	}
	
	
	
	public virtual Vector3 getBallPosition(int ind){
		return balls[ind].rigidBody.transform.position;
	}
	
	public virtual Vector3 getBallVelocity(int ind){
		return balls[ind].rigidBody.velocity;
	}
	
	public virtual Vector3 getCueBallPosition(){
		return balls[cueBallInd].rigidBody.transform.position;
	}
	
	public virtual void setCueBallPosition(Vector3 pos){
		balls[cueBallInd].rigidBody.transform.position = pos;
	}
	
	public virtual void setBallPosition(int ind, Vector3 pos){
		balls[ind].rigidBody.transform.position = pos;
	}
	
	
	/// <summary>
	/// Snapshots only the cue ball's velocity, so getLastVelocity for other balls stays at its last
	/// explicit store.
	/// </summary>
	public virtual void update(){
		
		storeLastVelocity(cueBallInd);
		
	}
	
	public virtual int getLowestActiveBallInd(){
		
		// Starts at 1, so ball 0 is never returned even when active; -1 means no other ball is
		// active.
		for ( int i = 1; i < ballCount; i++) { //index 0 is cueball
			
			if( isBallActive(i) ){
				
				return i;				
			}
		}
		
		return -1;
	}
	
	public virtual void setOtherBallNo(int no){
		this.otherBallNo = no;
	}
	
	//for cue ball trace use only
	//if othernalllNo not active, return -1
	public virtual int getOtherBallNo(){
		// Gives -1 both for a negative number and for a ball that is no longer active.
		if( otherBallNo >= 0 ){	
			if( isBallActive(otherBallNo) )
				return otherBallNo;
			else
				return -1;
		}
		
		return -1;
	}
	
	//for cue ball trace use only
	public virtual Rigidbody getOtherBall(){
		 
		// Unlike getOtherBallNo, this checks neither activity nor a negative number.
		return balls[otherBallNo].rigidBody;
	}
	
	
	public virtual void storeLastPositionofAllBalls(){
		
		int i;
		Rigidbody body = null;
		
		for ( i = 0; i < ballCount; i++) {
			
			if ( isBallActive(i) == false){
				continue;
			}
				
			balls[i].storeLastPosition();
				
			
		}
	}
	
	
	
	public virtual void onSimEnded(){
		
	}
	public virtual void onSimStarted(){
		
	}
	
	public virtual void freezeActiveBalls(){
		int i;
		Rigidbody body = null;
		
		for ( i = 0; i < ballCount; i++) {
			
			body = balls[i].rigidBody;
			
			if ( isBallActive(i) == false){
				continue;
			}
			
			// Kinematic bodies are left alone; others are stopped and lose gravity.
			// unfreezeActiveBalls only restores gravity, so the balls stay at rest until something
			// moves them.
			if( body.isKinematic){
				continue;
			}
			
			body.velocity = Vector3.zero ;
			body.angularVelocity = Vector3.zero ;
			
			body.useGravity = false;
		}
	}
	
	public virtual void unfreezeActiveBalls(){
		int i;
		Rigidbody body = null;
		
		for ( i = 0; i < ballCount; i++) {
			
			body = balls[i].rigidBody;
			
			if ( isBallActive(i) == false){
				continue;
			}
			body.useGravity = true;
		}
	}
	
	public virtual int getBallCount(){
		return ballCount;
	}
	
	public virtual float getAngularDragCueBall( ){
		return getCueBallRigidBody().angularDrag;
	}
	
	public virtual void setAngularDragCueBall( float drag){
		getCueBallRigidBody().angularDrag = drag;
	}
	
	public virtual void setAngularVelLimitCueBall( float drag){
		getCueBallRigidBody().maxAngularVelocity = drag;
	}
	
	public virtual Vector3 getCueBallPos(){
		return getBallPosition(getCueBallInd());
	}
	
	
}
