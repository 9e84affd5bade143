using UnityEngine;

public class ScTransform : MonoBehaviour {
	public Vector3 from;
	public Vector3 to;
	public float duration;
	private float start_time;
	
	// Use this for initialization
	void Start () {
		// Start overwrites any duration set in the inspector with 1 second and keeps the component
		// idle until StartAnim.
		duration = 1.0f;
		enabled = false;
	}
	
	public void StartAnim(){
		start_time = Time.time;
		enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		float t = Time.time - start_time;
		// Lerp clamps t/duration to 0..1, so the object stops exactly at "to".
		this.transform.localPosition = from + (to - from) * Mathf.Lerp(0, 1, t/ duration);
		
		if(t >= duration) {
			enabled = false;
		}
	}
}
