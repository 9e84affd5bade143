/*
 * While enabled, rocks its object about the z axis in a loop: a 2-second sine shake of up to 30
 * degrees at 1 Hz, then a 3-second pause. Disabling resets the rotation to zero.
 */
using UnityEngine;

public class ScShake:MonoBehaviour{

	float MaxAngle;

	bool Paused;
	
	float ElpTime;
	float Freq=1;
	
	
	float PausePeriod=3;
	float ShakePeriod=2;
	
	bool AnimateOn=true;

	void Start () 
	{
		AnimateOn=false;
		MaxAngle=30;
	}
	
	void Update () 
	{
		if(AnimateOn)
		{
			Animate();
		}
	}
	
	public void SetEnable(bool val)
	{
		AnimateOn=val;
		if(val==true)
		{
			//halts the ongoing animation and resets
			//so that next start can be with new properties
			ElpTime=0;
			Paused=false;
		}
		else
		{
			gameObject.transform.localEulerAngles=new Vector3(0,0,0);
		}
	}
	
	void Animate()
	{
		if(Paused)
		{
			ElpTime+=Time.deltaTime;
			if(ElpTime>PausePeriod)
			{
				Paused=false;
				ElpTime=0;
			}
		}
		else
		{
			{
				if(ElpTime<=ShakePeriod)
				{
					// At 1 Hz over 2 s, the sine completes two full swings before the pause.
					float rot=MaxAngle*Mathf.Sin(2*Mathf.PI*ElpTime*Freq);
					gameObject.transform.localEulerAngles=new Vector3(0,0,rot);
					
					ElpTime+=Time.deltaTime;
				}
				else
				{
					Paused=true;
					ElpTime=0;
				}
			}
		}
	}
}
