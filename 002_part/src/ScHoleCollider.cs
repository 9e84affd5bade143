// Assumes this object is placed right under the GameTable & it's dimensions are equal to that of the game table
// This measure is done to avoid intial depth position for updated collision information
// and all collision data to be collected from single entity, although issue still exists
// for balls falling under a HOLE into a HOLECOLLIDER

using UnityEngine;

[System.Serializable]
public class ScHoleCollider : MonoBehaviour
{
	// Instance to game logic
	private ScGameLogicPoolGames gameLogic;

	// Use this for initialization
	public virtual void Start ()
	{
		// Depends on a scene object named MainCamera carrying ScGameLogicPoolGames; when it is
		// absent, hole collisions are ignored.
		gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");

		if (gameLogic == null)
		{
			Debug.Log("Null Script Reference");
		}
	}
	
	// On detecting a ball collision with HoleCollider, notify gameLogic from HoleCollider's level
	public virtual void OnCollisionEnter(Collision theCollision)
	{
		// Pocket hits are passed on from this one table wide collider, so all hole collisions
		// reach the game logic from one place.
		if (gameLogic != null)
			gameLogic.notifyHoleCollision(theCollision);
	}
}
