/*
 * Scores each shot on ten criteria: cut angle, follow, draw, masse, jump, rails, pots,
 * combination, speed and quickness. Callers feed shot facts through the set methods and then call
 * evalPerformace. That call pulls the multipliers from the game logic, writes each criterion's
 * value for this shot into the Last fields and adds it to the running totals.
 * getLastBasePerformance sums the unweighted Last values, which getShotIndex and
 * getPerformanceString map onto four bands; getLastPerformace weights them by the multipliers.
 * reset clears totals, counters and Last values, while resetLastPerformace clears only the Last
 * values.
 */
using UnityEngine;
using System;

[Serializable]
public class CPerformance {

	private ScGameLogicPoolGames gameLogic;
	/// <summary>
	/// A cut angle at or above this many degrees earns full cut credit.
	/// </summary>
	public float MAX_SHOT_ANGLE = 80.0f;

	// base performance
	public float cutPerformance;
	public float followPerformance;
	public float drawPerformance;
	public float massePerformance;
	public float jumpPerformance;
	public float railPerformance;
	public float potPerformance;
	public float combinationalPerformance;
	public float highSpeedPerformance;
	public float quickPerformance;

	// multipliers
	public float cutPerformanceMultip;
	public float followPerformanceMultip;
	public float drawPerformanceMultip;
	public float massePerformanceMultip;
	public float jumpPerformanceMultip;
	public float railPerformanceMultip;
	public float potPerformanceMultip;
	public float combinationalPerformanceMultip;
	public float highSpeedPerformanceMultip;
	public float quickPerformanceMultip;
		
	public float cutPerformanceLast;
	public float followPerformanceLast;
	public float drawPerformanceLast;
	public float massePerformanceLast;
	public float jumpPerformanceLast;
	public float railPerformanceLast;
	public float potPerformanceLast;
	public float combinationalPerformanceLast;
	public float highSpeedPerformanceLast;
	public float quickPerformanceLast;

	public float lastShotAngle;
	public bool jumpDetected;
	public int railHitCount;
	public int potCnt;
	public bool combinationalShotDetected;
	public int totalPot;
	public int potAttempt;

	public CShootParams lastShotParam;

	public CPerformance() {
		// Construction needs an active object named MainCamera that carries ScGameLogicPoolGames.
		// reset runs here so that lastShotAngle starts at -1 and every counter starts at 0.
		gameLogic = (ScGameLogicPoolGames) GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");	
		lastShotParam = new CShootParams ();
		reset();
	}

	public virtual void getMultipliers() {
		// Indices 0 to 9 follow the order of the ten criteria. evalPerformace calls this method on
		// every shot, so a changed multiplier applies from the next evaluation.
		cutPerformanceMultip = gameLogic.getAcvhGlobalVar (0);
		followPerformanceMultip = gameLogic.getAcvhGlobalVar (1);
		drawPerformanceMultip = gameLogic.getAcvhGlobalVar (2);
		massePerformanceMultip = gameLogic.getAcvhGlobalVar (3);
		jumpPerformanceMultip = gameLogic.getAcvhGlobalVar (4);
		railPerformanceMultip = gameLogic.getAcvhGlobalVar (5);
		potPerformanceMultip = gameLogic.getAcvhGlobalVar (6);
		combinationalPerformanceMultip = gameLogic.getAcvhGlobalVar (7);
		highSpeedPerformanceMultip = gameLogic.getAcvhGlobalVar (8);
		quickPerformanceMultip = gameLogic.getAcvhGlobalVar (9);
	}

	public virtual void reset() {
		potAttempt = 0;
		lastShotAngle = -1;
		jumpDetected = false;
		railHitCount = 0;
		potCnt = 0;
		combinationalShotDetected = false;
		totalPot = 0;

		cutPerformance = 0;
		followPerformance = 0;
		drawPerformance = 0;
		massePerformance = 0;
		jumpPerformance = 0;
		railPerformance = 0;
		potPerformance = 0;
		combinationalPerformance = 0;
		highSpeedPerformance = 0;
		quickPerformance = 0;

		cutPerformanceLast = 0;
		followPerformanceLast = 0;
		drawPerformanceLast = 0;
		massePerformanceLast = 0;
		jumpPerformanceLast = 0;
		railPerformanceLast = 0;
		potPerformanceLast = 0;
		combinationalPerformanceLast = 0;
		highSpeedPerformanceLast = 0;
		quickPerformanceLast = 0;	
	}

	public virtual void resetLastPerformace() {
		cutPerformanceLast = 0;
		followPerformanceLast = 0;
		drawPerformanceLast = 0;
		massePerformanceLast = 0;
		jumpPerformanceLast = 0;
		railPerformanceLast = 0;
		potPerformanceLast = 0;
		combinationalPerformanceLast = 0;
		highSpeedPerformanceLast = 0;
		quickPerformanceLast = 0;	
	}

	public virtual int getPotAttempt() {
		return potAttempt;
	}
	
	public virtual float getTotal() {
		return cutPerformance + followPerformance + drawPerformance + massePerformance + 
			jumpPerformance + railPerformance + potPerformance + 
			combinationalPerformance + highSpeedPerformance + quickPerformance;
	}
		
	public virtual float getLastPerformace() {
		// This is the weighted sum of this shot's values. The multipliers stay 0 until
		// getMultipliers has run, so calling this before any evaluation returns 0.
		return cutPerformanceMultip * cutPerformanceLast + followPerformanceMultip * followPerformanceLast + drawPerformanceMultip * drawPerformanceLast + massePerformanceMultip * massePerformanceLast + jumpPerformanceMultip * jumpPerformanceLast
			+ railPerformanceMultip * railPerformanceLast + potPerformanceMultip * potPerformanceLast + combinationalPerformanceMultip * combinationalPerformanceLast + highSpeedPerformanceMultip * highSpeedPerformanceLast + quickPerformanceMultip * quickPerformanceLast + 0;
	}
	
	public virtual float getLastBasePerformance() {
		return cutPerformanceLast + followPerformanceLast + drawPerformanceLast + massePerformanceLast + jumpPerformanceLast
			+ railPerformanceLast + potPerformanceLast + combinationalPerformanceLast + highSpeedPerformanceLast + quickPerformanceLast;
	}

	/// <summary>
	/// Adds both the running totals and the last-shot values of perf into this object. Counters,
	/// multipliers and shot parameters are left unchanged.
	/// </summary>
	public virtual void addTo(CPerformance perf)
	{
		cutPerformance += perf.cutPerformance;
		followPerformance += perf.followPerformance;
		drawPerformance += perf.drawPerformance;
		massePerformance += perf.massePerformance;
		jumpPerformance += perf.jumpPerformance;
		railPerformance += perf.railPerformance;
		potPerformance += perf.potPerformance;
		combinationalPerformance += perf.combinationalPerformance;
		highSpeedPerformance += perf.highSpeedPerformance;
		quickPerformance += perf.quickPerformance;

		cutPerformanceLast += perf.cutPerformanceLast;
		followPerformanceLast += perf.followPerformanceLast;
		drawPerformanceLast += perf.drawPerformanceLast;
		massePerformanceLast += perf.massePerformanceLast;
		jumpPerformanceLast += perf.jumpPerformanceLast;
		railPerformanceLast += perf.railPerformanceLast;
		potPerformanceLast += perf.potPerformanceLast;
		combinationalPerformanceLast += perf.combinationalPerformanceLast;
		highSpeedPerformanceLast += perf.highSpeedPerformanceLast;
		quickPerformanceLast += perf.quickPerformanceLast;
	}

	public virtual string getBestofString() {
		return string.Empty;
	}
	
	public virtual int getShotIndex() {
		// Bands are [2,3) giving 1, [3,4) giving 2, [4,5) giving 3 and above 5 giving 4; anything
		// else gives 0. A sum of exactly 5.0 matches no band, so jump 2 + rail 2 + pot 1 returns
		// 0.
		float perfIndex = getLastBasePerformance();
		if(perfIndex >=  2.0f && perfIndex < 3.0f) {
			return 1;
		} else if(perfIndex >= 3.0f && perfIndex < 4.0f) {
			return 2;
		} else if(perfIndex >= 4.0f && perfIndex < 5.0f) {
			return 3;
		} else if(perfIndex > 5.0f) {
			return 4;
		} else {
			return 0;
		}
	}
	
	public virtual string getNiceShotString() {
		return "Nice Shot";
	}
	public virtual string getGreatShotString() {
		return "Great Shot";
	}
	public virtual string getFantasticShotString() {
		return "Fantastic Shot";
	}
	public virtual string getImpossibleShotString() {
		return "Impossible Shot";
	}
	
	public virtual string getPerformanceString() {
		float perfIndex = getLastPerformace(); 
		string pstring = string.Empty;
		float bperfIndex = getLastBasePerformance ();
		
		// The label depends only on the unweighted sum and uses the same bands as getShotIndex. A
		// sum below 2 or exactly 5 therefore returns an empty string.
		if (bperfIndex >= 2.0f && bperfIndex < 3.0f)
		{
			pstring = getNiceShotString ();
		}
		else if (bperfIndex >= 3.0f && bperfIndex < 4.0f)
		{
			pstring = getGreatShotString ();
		} 
		else if (bperfIndex >= 4.0f && bperfIndex < 5.0f)
		{
			pstring = getFantasticShotString ();
		}
		else if (bperfIndex > 5.0f)
		{
			pstring = getImpossibleShotString ();
		}
		
		return pstring;
	}

	public virtual void print() {
		Debug.Log("cutPerformance " + cutPerformance);
		Debug.Log("followPerformance " + followPerformance);
		Debug.Log("drawPerformance " + drawPerformance);
		Debug.Log("massePerformance " + massePerformance);
		Debug.Log("jumpPerformance " + jumpPerformance);
		Debug.Log("railPerformance " + railPerformance);
		Debug.Log("potPerformance " + potPerformance);
		Debug.Log("combinationalPerformance " + combinationalPerformance);
		Debug.Log("highSpeedlPerformance " + highSpeedPerformance);
		Debug.Log("quickPerformance " + quickPerformance);
	}

	public virtual void printLast() {
		Debug.Log("cutPerformanceLast " + cutPerformanceLast);
		Debug.Log("followPerformanceLast " + followPerformanceLast);
		Debug.Log("drawPerformanceLast " + drawPerformanceLast);
		Debug.Log("massePerformanceLast " + massePerformanceLast);
		Debug.Log("jumpPerformanceLast " + jumpPerformanceLast);
		Debug.Log("railPerformanceLast " + railPerformanceLast);
		Debug.Log("potPerformanceLast " + potPerformanceLast);
		Debug.Log("combinationalPerformanceLast " + combinationalPerformanceLast);
		Debug.Log("highSpeedlPerformanceLast " + highSpeedPerformanceLast);
		Debug.Log("quickPerformanceLast " + quickPerformanceLast);
	}

	// utility functions
	public virtual void setLastShotParams(CShootParams param) {
		lastShotParam = param;
	}

	public virtual void setLastShotAngle(float val) {
		lastShotAngle = val;
	}
	
	public virtual void setJumpDetected(bool val) {
		jumpDetected = val;
	}

	public virtual void setRailHitCount(int val) {
		// In 1-cushion and 3-cushion games, the rails the game type requires are subtracted, so
		// only extra rails count. For example, 5 rails in 3-cushion gives 2, and 2 rails gives -1,
		// which is clamped to 0.
		if(gameLogic.getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_1_CUSHION) {
			railHitCount = val - 1;
		} else if(gameLogic.getGamePly().getGameType() == E_GAME_TYPE.GAME_TYPE_3_CUSHION) {
			railHitCount = val - 3;
		} else {
			railHitCount = val;
		}
		
		if(railHitCount < 0) railHitCount = 0;
	}

	public virtual void setCombinationalShotDetected(bool val) {
		combinationalShotDetected = val;
	}

	public virtual void setLastPotCnt(int val) {
		potCnt = val;
		// totalPot grows on every call, so this should be called once per shot.
		totalPot += potCnt;
	}

	/// <summary>
	/// The result equals val / maxVal, capped at 1. For example, a 40 degree cut against a maximum
	/// of 80 gives 1 - 40/80 = 0.5. A negative val gives a negative score.
	/// </summary>
	public virtual float getType1Performance(float val, float maxVal) {
		if(val < maxVal) {
			return 1-(maxVal - val) / maxVal;
		} else {
			return 1.0f;
		}
	}

	/// <summary>
	/// Inverse ramp: the score is 1 at or below minVal, 0 at or above maxVal and linear in between.
	/// For example, 12.5 with bounds 5 and 20 gives 1 - 7.5/15 = 0.5.
	/// </summary>
	public virtual float getType2Performance(float val, float minVal, float maxVal) {
		if(val < maxVal) {
			if(val > minVal) {
				return 1-(val - minVal) / (maxVal - minVal);
			} else {
				return 1.0f;
			}
		} else {
			return 0;
		}
		
	}

	public virtual void evalPerformace() {
		// performance
		getMultipliers ();

		// If the angle was never set after reset, lastShotAngle is -1 and the cut score comes out
		// as 1 - 81/80 = -0.0125.
		cutPerformanceLast = getType1Performance (lastShotAngle, MAX_SHOT_ANGLE);
		cutPerformance += cutPerformanceLast;

		// The follow, draw and masse Last values are written only when their condition holds.
		// Without resetLastPerformace before evaluating, a previous shot's value stays in the Last
		// sums.
		if (lastShotParam.aimY > 0) {
			followPerformanceLast = getType1Performance (lastShotParam.aimY, 0.75f);
			followPerformance += followPerformanceLast;
		}

		if (lastShotParam.aimY < 0) {
			drawPerformanceLast = getType1Performance (Mathf.Abs(lastShotParam.aimY), 0.75f);
			drawPerformance += drawPerformanceLast;
		}
		
		// Masse counts when the side aim exceeds 0.3 in either direction. A steeper pitch, up to
		// 85, earns more.
		if (Mathf.Abs (lastShotParam.aimX) > 0.3f) {
			massePerformanceLast = getType1Performance (lastShotParam.aimPitch, 85.0f);
			massePerformance += massePerformanceLast;
		}
		if (jumpDetected) {
			// Jump and combination shots earn fixed bonuses of 2 and 1.5 rather than a ramp.
			jumpPerformanceLast = 2.0f;
			jumpPerformance += jumpPerformanceLast;
		} else {
			jumpPerformanceLast = 0;
		}
		// The rail score is the ramp doubled. For example, 2 counted rails give 0.5 * 2 = 1, and
		// four or more give 2.
		railPerformanceLast = getType1Performance (railHitCount, 4.0f) * 2.0f;
		railPerformance += railPerformanceLast;
		
		// One pot gives 0.5 and two or more give 1. potAttempt therefore counts shots with at
		// least one pot.
		potPerformanceLast = getType1Performance(potCnt, 2.0f);
		if (potPerformanceLast > 0) {
			potAttempt++;
		}
		potPerformance += potPerformanceLast;
		
		// A force at or above 1 scores the full 1.
		highSpeedPerformanceLast = getType1Performance (lastShotParam.force, 1.0f);
		highSpeedPerformance += highSpeedPerformanceLast;

		if (gameLogic.getGamePly().isAiTurn()) {
			// AI shots get a flat 0.1. Human shots are scored by the time since the previous shot:
			// full credit at 5 or less, none at 20 or more.
			quickPerformanceLast = 0.1f;
		} else {
			quickPerformanceLast = getType2Performance (lastShotParam.curShotTime - lastShotParam.prevShotTime, 5.0f, 20.0f);
		}
		quickPerformance += quickPerformanceLast;
		
		if (combinationalShotDetected) {
			combinationalPerformanceLast = 1.5f;
			combinationalPerformance += combinationalPerformanceLast;
		} else {
			// The zero is written to the Last field so that a combination from an earlier shot
			// does not carry into this shot's sums.
			combinationalPerformanceLast = 0;
			combinationalPerformance += combinationalPerformanceLast;
		}
		
	}

	public virtual void setCutPerformance(float val) {
		cutPerformance = val;
	}

	public virtual void setFollowPerformance(float val) {
		followPerformance = val;
	} 

	public virtual void setDrawPerformance(float val) {
		drawPerformance = val;
	}

	public virtual void setMassePerformance(float val) {
		massePerformance = val;
	} 

	public virtual void setJumpPerformance(float val) {
		jumpPerformance = val;
	}

	public virtual void setRailPerformance(float val) {
		railPerformance = val;
	}

	public virtual void setPotPerformance(float val) {
		potPerformance = val;
	}

	public virtual void setCombinationalPerformance(float val) {
		combinationalPerformance = val;
	}

	public virtual void setHighSpeedPerformance(float val) {
		highSpeedPerformance = val;
	}

	public virtual void setQuickPerformance(float val) {
		quickPerformance = val;
	} 
	
	public virtual float getCutPerformance() {
		return cutPerformance;
	}
	
	public virtual float getFollowPerformance() {
		return followPerformance;
	}

	public virtual float getDrawPerformance() {
		return drawPerformance;
	}
	
	public virtual float getMassePerformance() {
		return massePerformance;
	}
	
	public virtual float getJumpPerformance() {
		return jumpPerformance;
	}
	
	public virtual float getRailPerformance() {
		return railPerformance;
	}
	
	public virtual float getPotPerformance() {
		return potPerformance;
	}
	
	public virtual float getCombinationalPerformance() {
		return combinationalPerformance;
	}
	
	public virtual float getHighSpeedPerformance() {
		return highSpeedPerformance;
	}		
	
	public virtual float getQuickPerformance() {
		return quickPerformance;
	}	
}
