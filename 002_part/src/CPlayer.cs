/*
 * Holds one player's name, type, quality value, target ball group, foul count, shot parameters and
 * performance tracker. init must run before the accessors are used, because the empty constructor
 * leaves performance and shotParams null. init creates a fresh CPerformance, which in turn looks
 * up the game logic object in the scene, and it resets the ball group and foul count.
 */
using UnityEngine;
using System;

[Serializable]
public class CPlayer {
	public E_PLAYER playerType;
	public string name;
	public float quality;		
	public E_TARGET_BALL_TYPE ballType;
	public int foulCount;
	public CPerformance performance;
	public CShootParams shotParams;
	public E_SHOT_PERFORMANCE_PROFILE shotProfile;

	public CPlayer() {
	}

	public virtual void init(string playerName, E_PLAYER player_type) {
		name = playerName;
		playerType = player_type;
		ballType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE;
		foulCount = 0;
		performance = new CPerformance();
		shotParams = new CShootParams();
	}

	public virtual void setPlayerQual(float playerQuality) {
		quality = playerQuality;
	}

	public virtual void setTargetBallType(E_TARGET_BALL_TYPE type) {
		ballType = type;
	}

	public virtual E_TARGET_BALL_TYPE getTargetBallType() {
		return ballType;
	}

	public virtual string getName() {
		return name;
	}

	public virtual CPerformance getPerformance() {
		return performance;
	}

	public virtual CShootParams getShotParams() {
		return shotParams;
	}

	/// <summary>
	/// Stores the given object itself, so later changes made through either reference are seen by
	/// both.
	/// </summary>
	public virtual void setShotParams(CShootParams param) {
		shotParams = param;
	}
}
