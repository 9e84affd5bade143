/*
 * Passes a rail's collision enter and exit events on to the ScGameLogicPoolGames component that is
 * looked up on the MainCamera object at Start.
 */
using System;
using UnityEngine;
    
    [System.Serializable]
    public class ScRailCollider : MonoBehaviour
    {
        public virtual void Start()
        {
            gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
        }
        
        public virtual void OnCollisionEnter(Collision theCollision)
        {
            // If MainCamera has no ScGameLogicPoolGames component, gameLogic stays null and rail
            // collisions are silently ignored.
            if (gameLogic != null)
                gameLogic.notifyRailCollision(theCollision);
        }
        
        public virtual void OnCollisionExit(Collision theCollision)
        {
            if (gameLogic != null)
                gameLogic.notifyRailCollisionExit(theCollision);
        }
        
        private ScGameLogicPoolGames gameLogic;
        
    }
