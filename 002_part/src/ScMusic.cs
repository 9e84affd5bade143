/*
 * Plays the game's menu and event sound clips through the AudioSource on its object and keeps one
 * instance across scene loads. Awake counts objects tagged TagGameMusic: if more than one exists,
 * this component destroys itself; otherwise it sets the starting volume and calls
 * DontDestroyOnLoad. Start builds clipList from the inspector-assigned clips, and playClip indexes
 * that list by an E_CLIP_ID value.
 */
using System;
using UnityEngine;

[Serializable]
public class ScMusic : MonoBehaviour {


	/// <summary>
	/// Built in Start, so a playClip call before Start meets a null array.
	/// </summary>
	private AudioClip[] clipList;
	public int ind =0;
	
	private float soundLevel = 0.5f;
	
	public AudioClip clipBackToMainMenu;
	public AudioClip clipButtonClick;
	public AudioClip clipPointAdd;
	public AudioClip clipCoinAdd;
	public AudioClip clipCoinRemove;
	public AudioClip clipLevelUnlock;
	public AudioClip clipPlayerUnlock;
	public AudioClip clipClubUnlock;
	public AudioClip clipGameWon;
	public AudioClip clipGameLost;
	public AudioClip clipTurnChange;
	public AudioClip clipFaul;
	public AudioClip clipTableScratch;
	public AudioClip clipTimeAlmostEnd;
	public AudioClip clipCoinPurshaced;
	public AudioClip clipError;
	public AudioClip clipAchvimentUpdate;
	public AudioClip clipGreatShot;
	public AudioClip clipFantasticShot;
	public AudioClip clipImpossibleShot;
	public AudioClip clipMatchStart;
	public AudioClip clipMpChatReceived;
	public AudioClip clipTutorNext;
	public AudioClip clipTutorClick;
	public AudioClip clipProgress;
	public AudioClip clipMPFindMatch; 
	public AudioClip clipMPFindMatchFound;
	public AudioClip clipSpining; 
	public AudioClip clipSpinPrizeSelect;
	public AudioClip clipSpinShow;
	
	
	/// <summary>
	/// Slot order here, not field order, decides which clip each E_CLIP_ID value plays; for
	/// example, slot 5 holds the player unlock clip and slot 7 the level unlock clip.
	/// </summary>
	public virtual void initList() {
		clipList = new AudioClip[30];
		for( int i = 0; i < 30; i++ ) clipList[i] = new AudioClip();

		clipList[0] = clipBackToMainMenu;
		clipList[1] = clipButtonClick;
		clipList[2] = clipPointAdd;
		clipList[3] = clipCoinAdd;
		clipList[4] = clipCoinRemove;
		clipList[5] = clipPlayerUnlock;
		clipList[6] = clipClubUnlock;
		clipList[7] = clipLevelUnlock;
		clipList[8] = clipGameWon;
		clipList[9] = clipGameLost;
		clipList[10] = clipTurnChange;
		clipList[11] = clipFaul;
		clipList[12] = clipTableScratch;
		clipList[13] = clipTimeAlmostEnd;
		clipList[14] = clipCoinPurshaced;
		clipList[15] = clipError;
		clipList[16] = clipAchvimentUpdate;
		clipList[17] = clipGreatShot;
		clipList[18] = clipFantasticShot;
		clipList[19] = clipImpossibleShot;
		clipList[20] = clipMatchStart;
		clipList[21] = clipMpChatReceived;
		clipList[22] = clipTutorNext;
		clipList[23] = clipTutorClick;
		clipList[24] = clipProgress;
		clipList[25] = clipMPFindMatch;
		clipList[26] = clipMPFindMatchFound;
		clipList[27] = clipSpining;
		clipList[28] = clipSpinPrizeSelect;
		clipList[29] = clipSpinShow;
	}
	
	public virtual void Awake() {
		GameObject[] obj = GameObject.FindGameObjectsWithTag("TagGameMusic");
		if( obj.Length > 1) {
			Debug.Log("Auto object destruction GameMusic");
			// Destroy(this) removes only this component and leaves its GameObject in the scene.
			Destroy(this);
		}
		else {
			// audio is the legacy shortcut to the object's AudioSource; its volume starts at
			// soundLevel, 0.5.
			audio.volume = soundLevel;			
			DontDestroyOnLoad(this);
		}
	}
	
	public virtual void Start() {
		initList();
	}
	
	public virtual void playClip(E_CLIP_ID ind){
		audio.clip = clipList[(int)ind];
		audio.Play();
	}
	
	public virtual void stopClip(){
		audio.Stop();
	}

	/// <summary>
	/// Changes only the source volume; soundLevel keeps its initial value.
	/// </summary>
	public virtual void setVolume(float val) {
		audio.volume = val;
	}

	public virtual bool isPlaying() {
		return audio.isPlaying;
	}
	
	
	public virtual void Main()
	{
	}
}
