/*
 * Holds one CPlayerStore that is created and initialised on the first Awake and returned by
 * getObject, and marks the component to survive scene loads.
 */
using System;
using UnityEngine;
    
    [System.Serializable]
    public class ScPlayerStore : MonoBehaviour
    {
        public virtual void Awake()
        {
            GameObject[] objs = GameObject.FindGameObjectsWithTag("TagGameCenter");
            // If more than one object with the tag "TagGameCenter" exists, the duplicate gets rid
            // of itself, and Destroy(this) removes only this component, not its GameObject.
            if (objs.Length > 1)
            {
                Debug.Log("ScPlayer Data destroyed");
                Destroy(this);
            }
            else
            {
                if (null == @object)
                {
                    @object = new CPlayerStore();
                    @object.init();
                }
                Debug.Log("ScPlayer Data Created");
                DontDestroyOnLoad(this);
            }
        } // object's Awake() end

        public virtual CPlayerStore getObject()
        {
            return @object;
        }
        
        private CPlayerStore @object;
        
    }
