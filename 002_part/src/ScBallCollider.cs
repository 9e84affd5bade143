/*
 * Forwards each collision of its ball to the pool game logic found on the MainCamera object at
 * Start; without it, collisions are ignored.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ScBallCollider : MonoBehaviour
{
		ScGameLogicPoolGames gameLogic;
	
		public ScBallCollider ()
		{
	
		}
	
		public virtual void  Start ()
		{
				gameLogic = (ScGameLogicPoolGames)GameObject.Find ("MainCamera").GetComponent ("ScGameLogicPoolGames");
		}
	
		public virtual void  OnCollisionEnter (Collision theCollision)
		{
				if (gameLogic != null)
						gameLogic.notifyBallCollision (theCollision);
	
		}
}
