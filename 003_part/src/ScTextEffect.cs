/*
 * Animates a UILabel into textFinal by revealing one character every digitDuration seconds and
 * filling the unrevealed positions with random digits. The animation restarts five seconds after
 * it completes.
 */
using UnityEngine;
using System;

public class ScTextEffect : MonoBehaviour {
	public string textFinal;	
	public UILabel label;
	
	private string text;
	
	private float startTime;
	private float lastUpdate;
	private float completeTime;
	public float digitDuration;
	private int curDigit;
	private int textLen;
	private bool complete;
	
	// Use this for initialization
	void Start () {
		text = string.Empty;
		textLen = textFinal.Length;
		curDigit = 0;
		startTime = Time.time;
		lastUpdate = startTime;
		complete = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(label == null) { return ; }
		
		// The label refreshes at most every 0.05 seconds, so the random digits flicker at that
		// rate rather than every frame.
		if(Time.time - lastUpdate >= 0.05) {
			GetText();
			label.text = text;
			lastUpdate = Time.time;		
		}
		
		if(complete && Time.time - completeTime > 5.0f) {
			startTime = Time.time;
			complete = false;
			curDigit = 0;
		}
	}
	
	void GetText() {
		// With digitDuration 0.5 and 1.2 seconds elapsed, curDigit is 2, giving two real
		// characters followed by random digits. When curDigit equals textLen the full text shows.
		// Completion starts only once curDigit passes textLen, and the label then keeps its last
		// text.
		curDigit = (int)((Time.time - startTime) / digitDuration);
		if(curDigit > textLen) { 
			if(complete == false) { 
				completeTime = Time.time;
			}
			complete = true;
			return ; 
		}
		
		//maintain digit
		text = string.Empty;
		for(int i=0 ; i<curDigit ; i++){
			text += textFinal[i];
		}
		for(int i=curDigit ; i<textLen ; i++){
			text += UnityEngine.Random.Range(0, 10);
		}
	}
}
