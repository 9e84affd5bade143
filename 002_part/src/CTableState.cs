/*
 * Plain serializable message records: a heartbeat holding a time and a counter, a before-shot
 * snapshot of cue, aim, camera, force and cue-stat values, and a table sync carrying ball count,
 * both scores and end-of-game and end-of-match flags.
 */
using System;
using UnityEngine;


[Serializable]
public class CMesHeartBeat
{
	public float time = 0;
	public int counter = 0;
}

[Serializable] 
public class CMesBeforeShot
{
    public byte validty = 0;
	public int counter = 0;
	/// <summary>
	/// Vector fields start at the origin and numeric fields at zero until they are assigned.
	/// </summary>
	public Vector3 cuePos = new Vector3(0,0,0);
	public Vector3 cueLookDir = new Vector3(0,0,0);
	public float aimX = 0;
	public float aimY = 0;
	public float pitch = 0;
	public Vector3 cueBallPos = new Vector3(0,0,0);
	public float force = 0;
	public byte isShotMade = 0;
	public Vector3 camPos = new Vector3(0,0,0);
	public Vector3 camDir = new Vector3(0,0,0);
    public int cueBallInd = 0;
    public byte holeNomination = 0;
    public byte topViewEn = 0;
    public Vector3 netForce = new Vector3(0,0,0);
    public Vector3 forcePosition = new Vector3(0,0,0);
    public byte cue_power = 0;
    public byte cue_spin = 0;
    public byte cue_guideline = 0;
    
    public virtual void CMesBeforShot()
    {
    }
}

[Serializable] 
public class CMesSyncTable
{
	public int counter = 0;
	public byte ballCount = 0;
	public byte ownScore = 0;
	public byte opponentScore = 0;
	public byte isGameEnd = 0;
	public byte isMatchEnd = 0;
}
