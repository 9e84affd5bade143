/*
 * Cycles a highlight across a sprite array for a set duration. Enable activates every sprite and
 * picks a start index by direction. Update moves the highlight one step per interval, wrapping at
 * either end, and deactivates all sprites once the duration passes.
 */
using UnityEngine;

public class ScFlowEffect : MonoBehaviour
{
	public GameObject[] sprites;
	
	float startTime;
	public float dispDuration;
	
	bool en;
	
	int direction;
	int ind;
	float time_delta;
	float step_time;
	bool complete;
	
	// Use this for initialization
	void Start ()
	{
		complete = true;
	}
	
	public bool GetEn()
	{
		return en;
	}
	
	public void Enable( float duration, int dir )
	{
		en = true;
		
		dispDuration = duration;
		
		direction = dir;
		startTime = Time.time;
		ind = 0;
		
		// The interval is half of the duration per sprite: 2 s over 4 sprites steps every 0.25 s.
		time_delta = 0.5f * (duration / sprites.Length);
		step_time = Time.time;
		
		if( dir == 1 )
		{
			ind = 0;
		}
		else
		{
			ind = sprites.Length-1;
		}
		
		for( int i=0; i < sprites.Length; i++ )
		{
			NGUITools.SetActive( sprites[i], true );
		}
		
		complete = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if( complete == true )
			return;
		
		if( Time.time - startTime > dispDuration )
		{
			complete = true;
		}
		
		if( Time.time - step_time > time_delta )
		{
			// The start index itself is never highlighted: with direction 1, the first lit sprite
			// is index 1.
			ind = ind + direction;
			
			if( ind < 0 )
			{
				ind = sprites.Length-1;
			}
			else if( ind >= sprites.Length )
			{
				ind = 0;
			}
			
			if( complete == false )
			{
				step_time = Time.time;

				sprites[ind].SetActive( true );
				UISprite sprite = sprites[ind].GetComponent<UISprite>();
				Color c = sprite.color;
				// The current sprite gets full alpha and every other sprite gets half.
				c.a = 1f;
				sprite.color = c;
	
				for( int i=0; i < sprites.Length; i++ )
				{
					if( i == ind )
						continue;
				
					sprite = sprites[i].GetComponent<UISprite>();
					c = sprite.color;
					c.a = .5f;
					sprite.color = c;
				}
			}
		}
		
		if( complete == true )
		{
			for( int i=0; i < sprites.Length; i++ )
			{
				NGUITools.SetActive( sprites[i], false );
			}
		}
	}
}
