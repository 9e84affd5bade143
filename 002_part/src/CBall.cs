/*
 * Wraps one ball's rigidbody together with its number, the pose it had when registered, and the
 * velocity and position last stored on request.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CBall {
	//C/D
	
	public Rigidbody rigidBody;
	public CPoolObjectTransform ballInitPose;
	
	public Projector ballProjector;
	public GameObject ballShadowsPlanes;
	
	public int ballNo;
	
	//memebers for compute rendering
	//store previous velocity
	public Vector3 lastVel;
	public Vector3 lastPosition;
	public CBall(){
		rigidBody = new Rigidbody();
		ballInitPose = new CPoolObjectTransform();
		
		ballProjector= new Projector(); 
		ballShadowsPlanes= new GameObject();
		
		lastVel= Vector3.zero;

	}
	
	/// <summary>
	/// Records the body's current position and rotation as the start pose, so it must run while the
	/// ball sits at its start.
	/// </summary>
	public virtual void setBall(int no, Rigidbody body){
		rigidBody = body;
		ballInitPose.position = body.transform.position;
		ballInitPose.rotation = body.transform.rotation;
		
		ballNo = no;
	}
			
	public virtual void storeLastVelocity( ){
		lastVel = rigidBody.velocity;
	}
	
	public virtual Vector3 getLastVelocity( ){
		return lastVel;
	}
	
	public virtual void storeLastPosition(){
		lastPosition = rigidBody.transform.position;
	}
	
	public virtual Vector3 getLastPosition(){
		return lastPosition;
	}
	
	

	
	
}
