/*
 * Forwards each collision of its object as a circle collision to the pool game logic found on
 * MainCamera at Start; without it, collisions are ignored.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScCircleCollider : MonoBehaviour
{
	ScGameLogicPoolGames gameLogic ;
	
	
	
	public ScCircleCollider ()
	{
	}
	
	public virtual void Start ()
	{
		gameLogic = (ScGameLogicPoolGames) GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		
			
	}
	
	public virtual void OnCollisionEnter(Collision theCollision){
	
		if( gameLogic != null)
			gameLogic.notifyCircleCollision(theCollision);
		
	}
}
