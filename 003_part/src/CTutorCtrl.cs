/*
 * Shows and hides a tutorial panel and remembers up to five related GameObjects, with their local
 * and world positions as they were when registered. Ctrl toggles the panel, stamping the show time
 * on enable and invoking the optional reset callback on disable. SaveShowStateAndCtrl and
 * RestoreShowState let a caller hide or show the panel temporarily and later put back its earlier
 * visibility.
 */
using UnityEngine;

public class CTutorCtrl {
	public const int MAX_OBJ_COUNT = 5;
	public bool en;
	
	public GameObject panel;
	public float start_time;
	public GameObject[] objects;
	
	public Vector3[] objects_local_pos;
	public Vector3[] objects_pos;
	
	public delegate void ResetCallback();
	
	private ResetCallback RstCallback;
		
	bool prev_show_state;
	
	public CTutorCtrl(GameObject main_panel, ResetCallback callback = null){
		en = false;
		panel = main_panel;
		objects = new GameObject[MAX_OBJ_COUNT];
		objects_local_pos = new Vector3[MAX_OBJ_COUNT];
		objects_pos = new Vector3[MAX_OBJ_COUNT];
		RstCallback = callback;
	}
	
	public void SetObj(int ind, GameObject obj){
		objects[ind] = obj;
		// Positions are captured now, so later movement of obj isn't reflected here. ind must be 0
		// to 4.
		objects_local_pos[ind] = objects[ind].transform.localPosition;
		objects_pos[ind] = objects[ind].transform.position;
		
	}
	
	public void Ctrl(bool _en){
		en = _en;
		if(en){
			NGUITools.SetActive(panel, true);
			start_time = Time.time;
		}else{
			NGUITools.SetActive(panel, false);
			if(RstCallback != null){ 
				RstCallback(); 
			}
		}
	}
	
	void Reset(ResetCallback handler){
		handler();
	}
	
	public void SaveShowStateAndCtrl(bool _en) {
		// Only one saved state is kept, so a second call before RestoreShowState overwrites the
		// first.
		prev_show_state = NGUITools.GetActive(panel);
		NGUITools.SetActive(this.panel, _en);
	}
	
	public void RestoreShowState(){
		NGUITools.SetActive(panel, prev_show_state);
	}
}
