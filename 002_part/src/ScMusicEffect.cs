/*
 * Plays effect clips picked by index from an inspector-filled list through its AudioSource, and
 * keeps a single tagged instance across scenes the same way as ScMusic.
 */
using System;
using UnityEngine;


[Serializable]
public class ScMusicEffect : MonoBehaviour {
	
	public AudioClip[] list;
	public int ind =0;
	
	public float soundLevel = 10f;
	
	public virtual void Awake() {
		GameObject[] obj = GameObject.FindGameObjectsWithTag("TagGameMusicEffect");
		if( obj.Length > 1)
		{
			Debug.Log("Auto object destruction GameMusicEffect");
			Destroy(this);
		}
		else 
		{
			audio.volume = soundLevel;
			DontDestroyOnLoad(this);
		}	
	}

	public virtual void setVolume( float level)
	{
		soundLevel = level;
		audio.volume = soundLevel;
	}

	/// <summary>
	/// ind indexes list directly, so out-of-range values throw.
	/// </summary>
	public virtual void play( int ind )
	{
		audio.clip = list[ind];
		
		audio.Play();

	}

	public virtual void Main()
	{
	}
}
