/*
 * Loads a StartApp ad at start and passes Escape to the plugin, quitting when the plugin does not
 * handle it.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	void Start () {
        StartApp.StartAppWrapper.loadAd();
	}
	
	void Update () {
         if (Input.GetKeyUp(KeyCode.Escape)) {
             if(!StartApp.StartAppWrapper.onBackPressed(this.gameObject.name)) {
                exit ();
             }
         }
	}

   void exit (){
        Application.Quit();
   } 
}
