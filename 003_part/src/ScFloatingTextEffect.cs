/*
 * Reveals a label's text left to right while unrevealed positions show random digits, refreshing
 * at most every 0.05 s. Five seconds after the reveal completes, it restarts from the first
 * character.
 */
using UnityEngine;

public class ScFloatingTextEffect : MonoBehaviour
{
	string textFinal;
	UILabel label;
	string text;
	
	float startTime;
	float lastUpdate;
	float completeTime;
	
	int curDigit;
	public float digitDuration =0.2f;
	public int textOrient = 1;// 1 : downside 0 : right
	int textLen;
	
	bool complete;
	
	public void SetFinalText( string text )
	{
		textFinal = text;
		label.text = this.text = text;
		textLen = text.Length;
		complete = true;
	}
	
	// Use this for initialization
	void Start ()
	{
		label = gameObject.GetComponent<UILabel>();
		textFinal = label.text;
		
		text = textFinal;
		textLen = textFinal.Length;
		curDigit = 0;
		
		startTime = Time.time;
		lastUpdate = startTime;
		
		complete = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( Time.time - lastUpdate >= 0.05 )
		{
			GetText();
		
			label.text = text;
			lastUpdate = Time.time;
		}
		
		if( complete == true && Time.time - completeTime > 5f )
		{
			startTime = Time.time;
			complete = false;
			curDigit = 0;
		}
	}
	
	void GetText(){
		// With a digitDuration of 0.2 and the text "1234", 0.5 s in gives a curDigit of 2: "12"
		// plus two random digits.
		curDigit = (int)( (Time.time-startTime) / digitDuration );

		// Completion needs curDigit to pass the length, which happens one step after the full text
		// shows; completeTime is taken only on the first such call.
		if( curDigit > textLen ){
			if( !complete ){
				completeTime = Time.time;
			}
			complete=true;
			return;
		}

		text = string.Empty;
		for(int i=0; i< curDigit; i++)
		{
			text += textFinal[i];
		}
		
		for(int i=curDigit; i< textLen; i++)
		{
			if( textOrient == 0 )
				text += Random.Range( 0, 10 );
			else
				text += "\n" + Random.Range( 0, 10 );
		}
	}
}
