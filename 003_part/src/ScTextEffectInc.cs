/*
 * Counts two labels up over a set duration: lbStatVal rises from 0 to statVal, and lbTargetVal
 * rises from its earlier number to that number plus statVal. Enable starts a run, and Update
 * advances it until IsComplete reports true.
 */
using UnityEngine;

public class ScTextEffectInc : MonoBehaviour {
	public UILabel lbStatText;
	public UILabel lbStatVal;
	public UILabel lbTargetVal;
	
	private float startTime;
	private float dispDuration;
	private float prevTargetVal;
	private float statVal;
	private bool keepVal;
	private bool en;
	private bool complete;
	
	private int cnt;
	
	// Use this for initialization
	void Start () {		
	}
	
	public bool GetEn() {
		return en;
	}
	
	public void Enable(string statText, float _statVal, float duration, bool _keepVal){
		en = true;
		dispDuration = duration;
		startTime = UnityEngine.Time.time;
		statVal = _statVal;
		keepVal = _keepVal;
		lbStatText.text = statText;
		// The target label must already hold a parsable number, or float.Parse throws.
		prevTargetVal = float.Parse(lbTargetVal.text);
		complete = false;
		
		this.cnt = 0;
	}
	
	// Update is called once per frame
	void Update () {
		bool end = false;
		if(en == false) {
			return ;
		}
		// Only every other frame since Enable updates the labels, which halves the refresh rate.
		if (this.cnt++ % 2 != 0) {
			return;
		}
		
		float dispTime = UnityEngine.Time.time - startTime;
		// With statVal 10, duration 2 and 1 second elapsed, rate is 0.5, so the labels show 5.0
		// and the previous value plus 5.0. Rate is clamped at 1 so the final values are exact.
		float rate = dispTime / dispDuration;
		if(rate >= 1.0f) {
			rate = 1.0f;
			end = true;
		}
		lbStatVal.text = string.Format("{0:0.0}", (rate * statVal));
		lbTargetVal.text = string.Format("{0:0.0}", (prevTargetVal + rate * statVal));
		
		if(end) {
			en = false;
			complete = true;
		}
	}
	
	public bool IsComplete(){
		return complete;
	}
}
