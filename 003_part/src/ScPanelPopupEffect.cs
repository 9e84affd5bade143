/*
 * Slides an NGUI-anchored panel upward. Restart stamps the start time, and each Update moves the
 * anchor's vertical relative offset linearly from -0.8 to -0.405 over period seconds, clamping at
 * the end and stopping.
 */
using UnityEngine;

public class ScPanelPopupEffect : MonoBehaviour {

    Vector3 inital_pos = new Vector3();                
    public float period; 
    float start_time;
    bool en;
	// Use this for initialization
    UIAnchor anchor;

	void Start () {
        inital_pos = this.transform.localPosition;
        anchor = this.GetComponent<UIAnchor>();

	}
	
	// Update is called once per frame
	void Update () {
        if (en) { 
            float elapsed = Time.time - start_time;
            if (elapsed >= period) {
                elapsed = period;
                en = false;
            }

            // Example: with period 0.5 and 0.25 s elapsed, t is 0.5, so y is -0.6025.
            anchor.relativeOffset.y = Mathf.Lerp(-0.8f, -0.405f, elapsed/period);
        }
	}

    public void Restart() {
        start_time = Time.time;
        en = true;
    }

}
