/*
 * Runs one match of pool or carom billiards for one or two players, keeping whose turn it is, the
 * score set, a shot clock, and a rule object and an AI that init picks by game type. Physics
 * callbacks record each collision into collisionHist and, mostly on AI turns, bend ball velocities
 * toward the planned shot with a skill-based error. A shot runs onShootStart, then the collision
 * callbacks, then onShootEnd, which has gameRule judge the history, adds the score, ends games and
 * the set, and passes the turn. update runs each frame to start the AI's shot after a pause and to
 * enforce the shot clock, and experience and coin rewards go through playerStore.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Object = UnityEngine.Object;

[System.Serializable]
public class CGamePlay {
	private E_GAME_TYPE gameType;
	/// <summary>
	/// Decides how init builds the two players, and drives online mode, display names, rewards and
	/// score reporting throughout the class.
	/// </summary>
	public E_GAME_PLAYER_TYPE playerType;
	private string[] playerName;
	private int[] selectedAvatars;
	/// <summary>
	/// Mapped to seconds by getTimeoutDurations, and also part of the challenge coin bonus in
	/// computeAndUpdateScore.
	/// </summary>
	private E_SHOT_DURATION shotDuration;
	private bool guideLineEn;
	/// <summary>
	/// When set, the shot clock also runs on AI turns; see isShotDurationActive.
	/// </summary>
	private bool isLocalMpGame;
	private int gameNo;
	private int setNo;
	private CGameSet gameSet;
	/// <summary>
	/// 1 in single player and 2 in the two-player, online and AI modes; loops and the turn switch
	/// use it to keep away from players[1] when only one player plays.
	/// </summary>
	private int playerCount;
	/// <summary>
	/// A carom game ends once the shooter's game score reaches this many points.
	/// </summary>
	private int pointsPerGameCarom;
	private bool isFirstPlayerRandom;
	private CPlayer[] players;
	/// <summary>
	/// Cast to int to index players and aiSkill, so it holds slot 0 or 1.
	/// </summary>
	private E_PLAYER_NO playerTurn;
	/// <summary>
	/// Collects one CCollisionWrap per ball contact, rail hit, pocket, fall off the table or cue
	/// ball jump during a shot; onShootEnd hands it to gameRule.evalShootResult, and it is cleared
	/// when a shot starts and again after the shot is judged.
	/// </summary>
	private UnityScript.Lang.Array collisionHist;
	private CGameRule gameRule;
	private ScGameLogicPoolGames gameLogic;
	/// <summary>
	/// Set by onShootStart and cleared by onShootEnd, so a shot is scored only once even if
	/// onShootEnd runs again.
	/// </summary>
	private bool newShoot;
	/// <summary>
	/// Time the last judged shot ended; the foul text fades out over the five seconds after it.
	/// </summary>
	private float lastShootTime;
	private Rect tableRect;
	private CAIPool ai;
	/// <summary>
	/// While false on an AI turn, update calls handleAI once the pause has passed; handleAI sets it
	/// to true after the AI has shot.
	/// </summary>
	private bool aiComplete;
	private CLib lib;
	/// <summary>
	/// Holds the planned path of the current shot; the rail and carom overrides ask it which
	/// direction the cue ball should take after a contact.
	/// </summary>
	private CLineTraceProcess trace;
	/// <summary>
	/// The AI's chosen shot; its ballNo and aimPos steer the aim ball after the cue ball hits it.
	/// </summary>
	private CShootParams lastShootParams;
	/// <summary>
	/// Limits the aim ball override to one per shot; handleAI and onShootEnd clear it.
	/// </summary>
	private bool aimBallCollisionHandeled;
	/// <summary>
	/// Shots in the current game, reset to 0 when a game ends; shootCountFromStart is reset only by
	/// init.
	/// </summary>
	private int shootCount;
	private int shootCountFromStart;
	private E_GAME_AI_SKILL[] aiSkill;
	private int gameCountIn;
	/// <summary>
	/// These epsilons are stored as boxed floats and cast back with (float) where getTraceDir uses
	/// them; init sets the pool values to 0.18 and the carom values to 0.25.
	/// </summary>
	private System.Object distEpsPoolBallToBallCollison;
	private System.Object distEpsPoolRailCollison;
	private System.Object distEpsCaromBallToBallCollison;
	private System.Object distEpsCaromRailCollison;
	private ScPlayerStore playerStore;
	/// <summary>
	/// Start time of the running shot clock, set by getShotRefTime.
	/// </summary>
	private float turnRefTime;
	/// <summary>
	/// Shot clock length in seconds; 0 turns the clock off.
	/// </summary>
	private float shotTimeoutDuration;
	private bool timeoutCheckEn;
	private float remaingShotTime;
	/// <summary>
	/// Follows the clock every frame while an AI turn has aiComplete set; handleAI fires 1.6
	/// seconds after the last refresh.
	/// </summary>
	public float lastAiTime;
	public int newScoreWinner;
	public int newScoreLooser;
	/// <summary>
	/// Needs the scene object looked up by name below, carrying an ScPlayerStore component. The
	/// two-slot arrays hold values for player slots 0 and 1; init copies into them and reMatch
	/// passes them back in.
	/// </summary>
	public CGamePlay() {
		guideLineEn = true;
		timeoutCheckEn = true;
		tableRect = new Rect();
		playerName = new String[2];
		selectedAvatars = new int[2];
		playerStore = (ScPlayerStore)GameObject.Find("GameCenter").GetComponent("ScPlayerStore");
		aiSkill = new E_GAME_AI_SKILL[2];
	}

	public virtual void setAiComplete(bool val) {
		aiComplete = val;
	}

	/// <summary>
	/// Precondition: name, selAvatars and skill each hold at least two entries. Rebuilds all
	/// per-match state, so reMatch reuses it; it leaves tableRect alone, so the new rule and AI
	/// need setTableParams again afterwards.
	/// </summary>
	public virtual void init(E_GAME_TYPE game_type, E_GAME_PLAYER_TYPE game_player_type, int gameCount, E_GAME_AI_SKILL[] skill, int pointsCarom, bool randomizeFirstPlayer, String[] name, int[] selAvatars, E_SHOT_DURATION shotDur, bool guideEn, bool isLocalMp) {
		var i = 0;
		lib = new CLib();
		playerName[0] = name[0];
		playerName[1] = name[1];
		selectedAvatars[0] = selAvatars[0];
		selectedAvatars[1] = selAvatars[1];
		shotDuration = shotDur;
		guideLineEn = guideEn;
		isLocalMpGame = isLocalMp;
		shotTimeoutDuration = getTimeoutDurations(shotDuration);
		setAiComplete(false);
		newShoot = false;
		gameType = game_type;
		playerType = game_player_type;
		gameCountIn = gameCount;
		aiSkill[0] = skill[0];
		aiSkill[1] = skill[1];
		pointsPerGameCarom = pointsCarom;
		isFirstPlayerRandom = randomizeFirstPlayer;
		gameNo = 0;
		setNo = 0;
		playerTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
		collisionHist = new UnityScript.Lang.Array();
		lastShootParams = new CShootParams();
		gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		aimBallCollisionHandeled = false;
		shootCount = 0;
		shootCountFromStart = 0;
		if(gameLogic == null)
			Debug.Log("Null Script Reference at CGamePly--> init");
		trace = new CLineTraceProcess();
		// Both slots are always created; in single player players[1] is never initialised here,
		// and playerCount keeps code away from it.
		players = new CPlayer[2];
		for(i = 0; i < 2; i++)
			players[i] = new CPlayer();
		if(game_player_type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			playerCount = 1;
			players[0].init(playerName[0], E_PLAYER.PLAYER_REAL);
		}

		if(game_player_type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			playerCount = 2;
			players[0].init(playerName[0], E_PLAYER.PLAYER_REAL);
			players[1].init(playerName[1], E_PLAYER.PLAYER_REAL);
		}

		if(game_player_type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			playerCount = 2;
			players[0].init(playerName[0], E_PLAYER.PLAYER_REAL);
			players[1].init(playerName[1], E_PLAYER.PLAYER_REMOTE);
			// Online, the opening side comes from string.Compare of the two names: when the first
			// name sorts at or after the second, for example "B" against "A", the first player
			// opens, otherwise the second.
			if(string.Compare(playerName[0], playerName[1]) >= 0)
				playerTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
			else
				playerTurn = E_PLAYER_NO.PLAYER_NO_SECOND;
			Debug.Log("Player Turn: " + playerTurn);
		}

		if(game_player_type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			playerCount = 2;
			// Seeds from the whole seconds of Time.time. The draw pr lies in [0, 1]; with random
			// start off it is forced to 1, so the human in slot 0 opens. Example: pr 0.3 gives the
			// break to the AI in slot 1.
			UnityEngine.Random.seed = (int) Time.time;
			var pr = UnityEngine.Random.Range(0, 1F);
			if(!isFirstPlayerRandom)
				pr = 1F;
			players[0].init(playerName[0], E_PLAYER.PLAYER_REAL);
			players[1].init(playerName[1], E_PLAYER.PLAYER_AI);
			if(pr > 0.5F)
				playerTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
			else
				playerTurn = E_PLAYER_NO.PLAYER_NO_SECOND;
			gameLogic.getGameCtrlScript().SendMessage("OnChangeTurn");
		}

		if(game_player_type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			playerCount = 2;
			players[0].init(playerName[0], E_PLAYER.PLAYER_AI);
			players[1].init(playerName[1], E_PLAYER.PLAYER_AI);
		}

		gameSet = new CGameSet();
		gameSet.init(playerCount, gameCount);
		// Both 8-ball variants share CAI8Ball, and 9-ball and 10-ball share CAI9Ball; cushion
		// games pass the cushion count 3, 1 or 0 to both rule and AI. gameType must be one of
		// these seven, because printGameType is then called on the rule.
		if(gameType == E_GAME_TYPE.GAME_TYPE_8_BALL) {
			gameRule = new CGameRule8Ball();
			ai = new CAI8Ball();
		}
		if(gameType == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
			gameRule = new CGameRule8BallUK();
			ai = new CAI8Ball();
		}

		else if(gameType == E_GAME_TYPE.GAME_TYPE_9_BALL) {
			gameRule = new CGameRule9Ball();
			ai = new CAI9Ball();
		} else if(gameType == E_GAME_TYPE.GAME_TYPE_10_BALL) {
			gameRule = new CGameRule10Ball();
			ai = new CAI9Ball();
		} else if(gameType == E_GAME_TYPE.GAME_TYPE_3_CUSHION) {
			gameRule = new CGameRuleBillardCushion(3);
			ai = new CAIBillardCushion(3);
		} else if(gameType == E_GAME_TYPE.GAME_TYPE_1_CUSHION) {
			gameRule = new CGameRuleBillardCushion(1);
			ai = new CAIBillardCushion(1);

		} else if(gameType == E_GAME_TYPE.GAME_TYPE_0_CUSHION) {
			gameRule = new CGameRuleBillardCushion(0);
			ai = new CAIBillardCushion(0);
		}
		gameRule.printGameType();
		distEpsPoolBallToBallCollison = 0.18F;
		distEpsPoolRailCollison = 0.18F;
		distEpsCaromBallToBallCollison = 0.25F;
		distEpsCaromRailCollison = 0.25F;
		// In carom each player owns a ball colour, slot 0 white and slot 1 yellow; changeTurn maps
		// that colour to the cue ball index.
		if(gameLogic.isCaromType()) {
			if(playerCount > 1) {
				players[0].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE);
				players[1].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_YELLOW);
			} else
				players[0].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE);
		}
		InitTimeoutCheck();
	}
	/// <summary>
	/// Restarts the clock from now with the full duration. The UI gets "1" when the clock runs for
	/// the current turn, and "0" when the game has a clock but this turn is exempt, such as an AI
	/// turn outside local multiplayer; with no clock at all nothing is sent.
	/// </summary>
	public virtual void InitTimeoutCheck() {
		getShotRefTime();
		remaingShotTime = shotTimeoutDuration;
		if(isShotDurationActive()) {
			setTimeoutCheck(true);
			gameLogic.getGameCtrlScript().SendMessage("ShotDurationCtrl", "1");
		} else if(isShotDurationEnabledGame()) {
			gameLogic.getGameCtrlScript().SendMessage("ShotDurationCtrl", "0");
		}
	}
	public virtual E_GAME_AI_SKILL getAiSkill(int no) {
		return aiSkill[no];
	}
	public virtual CGameRule getGameRule() {
		return gameRule;
	}
	public virtual E_GAME_TYPE getGameType() {
		return gameType;
	}
	public virtual E_GAME_PLAYER_TYPE getGamePlayerType() {
		return playerType;
	}
	public virtual void setPlayer(E_PLAYER_NO player, E_PLAYER player_type, String name, float qual) {
		if(player == E_PLAYER_NO.PLAYER_NO_FIRST) {
			players[0].init(name, player_type);
		} else if(player == E_PLAYER_NO.PLAYER_NO_SECOND) {
			players[1].init(name, player_type);
		}
	}
	public virtual void setPlayerTurn(E_PLAYER_NO turn) {
		playerTurn = turn;
		gameLogic.getGameCtrlScript().SendMessage("OnChangeTurn");
	}
	public virtual E_PLAYER_NO getPlayerTurn() {
		return playerTurn;
	}
	public virtual void getPlayerScore(E_PLAYER_NO player) {
	}
	public virtual void playerResings(E_PLAYER_NO player) {
	}
	public virtual Rect getTableParams() {
		return tableRect;
	}
	public virtual void setTableParams(Rect rect) {
		// A new rule and AI both need the table, and the AI's maximum distance is the table
		// diagonal from gameLogic.
		tableRect = rect;
		gameRule.setTableParams(rect);
		ai.setMaxDist(gameLogic.getTableDiagonalLength());
	}
	/// <summary>
	/// In single player the ball may be placed anywhere; otherwise gameRule decides.
	/// </summary>
	public virtual bool isMoveAllowed(Vector3 pos, float radius) {
		if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER)
			return true;
		return gameRule.isMoveAllowed(pos, radius);
	}
	/// <summary>
	/// Decides whether the coming AI shot gets the aiming error. Human turns return HIGH without
	/// storing anything. For the AI a uniform draw rd is compared with the skill's percentage,
	/// which is lower for carom: a pro in pool has 50, so rd 0.62 gives LOW and rd 0.31 gives HIGH.
	/// An unlisted skill keeps 0, so nearly every draw gives LOW. The profile is stored on the
	/// player for processAiSkill and processAiSkillCarom.
	/// </summary>
	public virtual E_SHOT_PERFORMANCE_PROFILE handlePlayerShotPerformaceProfile() {
		var tmpAiSkill = getAiSkill((int)playerTurn);
		float skillPerc = 0;
		var profile = E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH;
		if(!isAiTurn())
			return E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH;
		var rd = UnityEngine.Random.value;
		if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR) {
			if(isCaromType())
				skillPerc = 15;
			else
				skillPerc = 20;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR) {
			if(isCaromType())
				skillPerc = 20;
			else
				skillPerc = 30;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED) {
			if(isCaromType())
				skillPerc = 30;
			else
				skillPerc = 40;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_PRO) {
			if(isCaromType())
				skillPerc = 40f;
			else
				skillPerc = 50f;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK) {
			if(isCaromType())
				skillPerc = 45;
			else
				skillPerc = 55;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT) {
			if(isCaromType())
				skillPerc = 50;
			else
				skillPerc = 60;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE) {
			if(isCaromType())
				skillPerc = 55;
			else
				skillPerc = 75;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER) {
			if(isCaromType())
				skillPerc = 60;
			else
				skillPerc = 85;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER) {
			if(isCaromType())
				skillPerc = 70;
			else
				skillPerc = 90;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT) {
			if(isCaromType())
				skillPerc = 80;
			else
				skillPerc = 98;
		}
		if(rd > (skillPerc / 100)) {
			profile = E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_LOW;
			Debug.Log("E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_LOW " + rd * 100);
		} else {
			profile = E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH;
			Debug.Log("E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH " + rd * 100);
		}
		players[(int)playerTurn].shotProfile = profile;
		return profile;
	}
	/// <summary>
	/// Turns a horizontal direction about the up axis by an error that shrinks with skill; used on
	/// the aim ball's direction in pool. The skill picks a fraction of maxErrAngle, for example 0.5
	/// for a pro, which gives ang 6.25 degrees on a low-profile shot and a turn of 3.125 to 6.25
	/// degrees. Magnificent gets 0, and an unlisted skill keeps ang at 0.
	/// </summary>
	public virtual Vector3 processAiSkill(Vector3 dir) {
		float ang = 0;
		var tmpAiSkill = getAiSkill((int)playerTurn);
		float maxErrAngle = 12.5F;
		if(players[(int)playerTurn].shotProfile == E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH)
			maxErrAngle = 0;
		if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR) {
			ang = maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR) {
			ang = 0.9F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED) {
			ang = 0.75F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_PRO) {
			ang = 0.50F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK) {
			ang = 0.25F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT) {
			ang = 0.125F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE) {
			ang = 0.1F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER) {
			ang = 0.075F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER) {
			ang = 0.025F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT) {
			ang = 0.0F * maxErrAngle;
		}
		// The random offset is in [-1, 1], so the turn is 0.5 to 1.0 of the skill's angle ang with a
		// random sign. For a junior's low-profile shot of 12.5 degrees that is 6.25 to 12.5 degrees
		// either way; a high-profile shot sets maxErrAngle to 0 and leaves the direction unchanged.
		var randomValue = 2 * (UnityEngine.Random.value - 0.5F);
		var shiftAng = 0.75F * ang;
		var rotateAng = shiftAng + (randomValue * 0.25F * ang);
		if(UnityEngine.Random.value < 0.5F)
			rotateAng = -rotateAng;
		var newQuat = Quaternion.AngleAxis(rotateAng, Vector3.up);
		dir = newQuat * dir;
		dir.Normalize();
		return dir;
	}
	/// <summary>
	/// Same error model as processAiSkill, used for carom shots, with fractions that fall more
	/// slowly: a master gets 0.2 of 12.5, at most 2.5 degrees, against 0.075 in pool, about 0.94
	/// degrees. The chosen angle is logged.
	/// </summary>
	public virtual Vector3 processAiSkillCarom(Vector3 dir) {
		float ang = 0;
		var tmpAiSkill = getAiSkill((int)playerTurn);
		float maxErrAngle = 12.5F;
		if(players[(int)playerTurn].shotProfile == E_SHOT_PERFORMANCE_PROFILE.SHOT_PERFORMANCE_PROFILE_HIGH)
			maxErrAngle = 0;
		if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR) {
			ang = maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR) {
			ang = 0.9F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED) {
			ang = 0.8F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_PRO) {
			ang = 0.7F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK) {
			ang = 0.6F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT) {
			ang = 0.5F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE) {
			ang = 0.4F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER) {
			ang = 0.2F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER) {
			ang = 0.1F * maxErrAngle;
		} else if(tmpAiSkill == E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT) {
			ang = 0.0F * maxErrAngle;
		}
		var randomValue = 2 * (UnityEngine.Random.value - 0.5F);
		var shiftAng = 0.75F * ang;
		var rotateAng = shiftAng + (randomValue * 0.25F * ang);
		if(UnityEngine.Random.value < 0.5F)
			rotateAng = -rotateAng;
		var newQuat = Quaternion.AngleAxis(rotateAng, Vector3.up);
		Debug.Log("Error Added: " + rotateAng);
		dir = newQuat * dir;
		dir.Normalize();
		return dir;
	}
	/// <summary>
	/// Handles a ball-to-ball contact in carom on AI turns only. Ball numbers come from collider
	/// names, and the first contact that has the cue ball on either side gives its rigidbody and
	/// normal. When the trace confirms the cue ball is on its planned path within the carom ball
	/// epsilon, the cue ball keeps its current speed but takes the traced direction plus the carom
	/// skill error.
	/// </summary>
	public virtual void overrideCueBallAimBallForCushionGameType(UnityEngine.Collision theCollision) {
		Vector3 newVel = new Vector3();
		Vector3 curVel = new Vector3();
		Vector3 curAimBallVelDir = new Vector3();
		Vector3 orDir = new Vector3();
		int aimBall = 0;
		Rigidbody aimBallRb = null;
		Vector3 aimBallNormal = new Vector3();
		bool evalTrace = false;
		if(!isAiTurn())
			return;
		foreach(ContactPoint cp in theCollision.contacts) {
			aimBall = lib.getBallNoFromName(cp.thisCollider.name);
			if(aimBall == gameLogic.getBalls().cueBallInd) {
				evalTrace = true;
				aimBallRb = cp.thisCollider.rigidbody;
				aimBallNormal = cp.normal;
				break;
			}
			aimBall = lib.getBallNoFromName(cp.otherCollider.name);
			if(aimBall == gameLogic.getBalls().cueBallInd) {
				evalTrace = true;
				aimBallRb = cp.otherCollider.rigidbody;
				aimBallNormal = cp.normal;
				break;
			}
		}
		if(evalTrace) {
			orDir = trace.getTraceDir(gameLogic.getBalls().getCueBallRigidBody().transform.position, (float)distEpsCaromBallToBallCollison);
			if(RuntimeServices.ToBool(trace.lastTraceCheck)) {
				curAimBallVelDir = gameLogic.getBalls().getLastVelocity(gameLogic.getBalls().cueBallInd);
				aimBallNormal.y = 0;
				aimBallNormal.Normalize();
				curVel = aimBallRb.velocity;
				newVel = Vector3.Reflect(curAimBallVelDir, aimBallNormal);
				newVel.Normalize();
				orDir = processAiSkillCarom(orDir);
				newVel = orDir;
				newVel = curVel.magnitude * newVel;
				gameLogic.getBalls().getRigidBody(gameLogic.getBalls().cueBallInd).velocity = newVel;
			}
		}
	}
	/// <summary>
	/// Each rail hit first flattens the vertical velocity of both balls involved, on every turn.
	/// The rest runs only on AI turns and only when the collision's rigidbody is the cue ball: if
	/// the trace confirms its path within the pool or carom rail epsilon, the cue ball keeps its
	/// speed, takes the traced direction, gets the skill error in carom only, and loses its spin.
	/// </summary>
	public virtual void overrideCueBallRailCollisionPhysics(UnityEngine.Collision theCollision) {
		Vector3 curVel = new Vector3();
		Vector3 newVel = new Vector3();
		Vector3 orDir = new Vector3();
		Vector3 reflect = new Vector3();
		float eps = 0;
		Vector3 cn = theCollision.contacts[0].normal;
		int ball = 0;
		var tmpContacts = theCollision.contacts;
		foreach(var contact in tmpContacts) {
			ball = lib.getBallNoFromName(contact.thisCollider.name);
			// A negative number means the collider is not a ball and is skipped, as
			// limitBallUpVelocity also does.
			if(ball >= 0)
				limitBallUpVelocity(ball);
			ball = lib.getBallNoFromName(contact.otherCollider.name);
			if(ball >= 0)
				limitBallUpVelocity(ball);
		}
		if(!isAiTurn())
			return;
		tmpContacts = theCollision.contacts;
		// The cue ball's own contact normal replaces the first contact's normal when one is found.
		foreach(var contact in tmpContacts) {
			if(lib.getBallNoFromName(contact.thisCollider.name) == gameLogic.getBalls().cueBallInd) {
				cn = contact.normal;
				break;
			}
			if(lib.getBallNoFromName(contact.otherCollider.name) == gameLogic.getBalls().cueBallInd) {
				cn = contact.normal;
				break;
			}
		}
		if(lib.getBallNoFromName(theCollision.rigidbody.name) == gameLogic.getBalls().cueBallInd) {
			if(gameLogic.isPoolType())
				eps = (float)distEpsPoolRailCollison;
			else
				eps = (float)distEpsCaromRailCollison;
			orDir = trace.getTraceDir(gameLogic.getBalls().getCueBallRigidBody().transform.position, eps);
			if(RuntimeServices.ToBool(trace.lastTraceCheck)) {
				cn.y = 0;
				cn.Normalize();
				curVel = gameLogic.getBalls().getBallVelocity(gameLogic.getBalls().cueBallInd);
				newVel = Vector3.Reflect(reflect, cn);
				newVel.Normalize();
				if(gameLogic.isCaromType())
					orDir = processAiSkillCarom(orDir);
				newVel = orDir;
				newVel = curVel.magnitude * newVel;
				theCollision.rigidbody.velocity = newVel;
				theCollision.rigidbody.angularVelocity = Vector3.zero;
			}
		}
	}
	/// <summary>
	/// In pool with the limit on, removes vertical velocity and adds 0.1 × sqrt(|vy|) to the
	/// horizontal speed along its direction. Example: horizontal speed 2 and vy 4 give the factor 1
	/// + 0.1 × 2 / 2 = 1.1, so 2.2. A human's raised-cue shot keeps the cue ball's lift, and
	/// kinematic bodies are left alone.
	/// </summary>
	public virtual void limitBallUpVelocity(int ball) {
		if(ball < 0)
			return;
		if(gameLogic.isLimitBallUpVelocity() && gameLogic.isPoolType()) {
			if(!isAiTurn() && gameLogic.isRaisedCue() && ball == gameLogic.getBalls().getCueBallInd())
				return;
			Rigidbody rb = null;
			rb = gameLogic.getBalls().getRigidBody(ball);
			if(!rb.isKinematic) {
				var cVel = rb.velocity;
				var cVelY = rb.velocity.y;
				float mag;
				var flatVel = rb.velocity;
				flatVel.y = 0;
				rb.velocity = flatVel;
				mag = rb.velocity.magnitude;
				// The threshold keeps the division by the flat speed away from zero; a purely
				// vertical motion ends as a stop.
				if(mag > 0.00001F)
					rb.velocity = rb.velocity * (1 + 0.1F * Mathf.Sqrt(Mathf.Abs(cVelY)) / rb.velocity.magnitude);
			}
		}
	}
	/// <summary>
	/// Both balls are flattened first. On a human pool turn, the first hit on the ball the shot
	/// aimed at is snapped to the direction predicted by getLastHit, keeping speed and clearing
	/// spin, if the real direction is within 70 degrees of it: 30 degrees is overridden, 80 is left
	/// to physics. On an AI pool turn the aim ball is sent toward aimPos with processAiSkill's
	/// error. Carom AI turns go to overrideCueBallAimBallForCushionGameType.
	/// </summary>
	public virtual void overrideCueBallAimBallCollisionPhysics(UnityEngine.Collision theCollision, CCollisionWrap col) {
		Vector3 newVel = new Vector3();
		Vector3 curVel = new Vector3();
		Vector3 orDir = new Vector3();
		int aim = 0;
		Rigidbody rb = null;
		limitBallUpVelocity(col.noneCueBall);
		limitBallUpVelocity(col.cueBallInd);
		if(!isAiTurn()) {
			if(gameLogic.isPoolType()) {
				CBallHitInfo ls = gameLogic.getLastHit();
				if(!ls.hittedObject)
					return;
				aim = ls.ballHitted;
				if(col.noneCueBall == aim && col.cueBallHitOther && !aimBallCollisionHandeled) {
					rb = gameLogic.getBalls().getRigidBody(aim);
					curVel = rb.velocity;
					orDir = ls.aimBallDir;
					orDir.Normalize();
					var curDir = curVel;
					curDir.y = 0;
					curDir.Normalize();
					float err = Vector3.Angle(orDir, curDir);
					if(err < 70) {
						newVel = curVel.magnitude * orDir;
						rb.velocity = newVel;
						rb.angularVelocity = Vector3.zero;
						aimBallCollisionHandeled = true;
						Debug.Log("OVERRIDED AIM BALL Angle: " + err);
					} else
						Debug.Log("OVERRIDE REJECTED AIM BALL Angle: " + err);
				}

			}
		} else {
			if(gameLogic.isPoolType()) {
				aim = lastShootParams.ballNo;
				// A shot whose aimDir is near zero has no aim to follow, so the aim ball is left
				// to physics.
				if(col.noneCueBall == aim && col.cueBallHitOther && !aimBallCollisionHandeled && !(lastShootParams.aimDir.magnitude <= 0.01F)) {
					rb = gameLogic.getBalls().getRigidBody(aim);
					curVel = rb.velocity;
					orDir = lastShootParams.aimPos - rb.position;
					orDir.y = 0;
					orDir.Normalize();
					orDir = processAiSkill(orDir);
					newVel = curVel.magnitude * orDir;
					rb.velocity = newVel;
					rb.angularVelocity = Vector3.zero;
					aimBallCollisionHandeled = true;
				}
				// The handled flag does not guard this, so the cue ball is turned onto
				// ai.getCueBallSafeDir at every contact where it hits a ball.
				if(col.cueBallHitOther) {
					rb = gameLogic.getBalls().getCueBallRigidBody();
					orDir = rb.velocity;
					orDir.y = 0;
					orDir.Normalize();
					orDir = ai.getCueBallSafeDir(rb.position, orDir);
					rb.velocity = orDir * rb.velocity.magnitude;
				}

			} else {
				overrideCueBallAimBallForCushionGameType(theCollision);
			}
		}
	}
	public virtual void onBallToBallHit(UnityEngine.Collision theCollision) {
		// Velocities are adjusted before this contact is recorded; rail hits below are recorded
		// first and adjusted afterwards.
		var tmp = new CCollisionWrap(theCollision, E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_BALL, gameLogic.getBalls().getCueBallInd());
		overrideCueBallAimBallCollisionPhysics(theCollision, tmp);
		collisionHist.push(tmp);
	}
	public virtual void onBallToRailHitExit(UnityEngine.Collision theCollision) {
	}
	public virtual void onBallToRailHit(UnityEngine.Collision theCollision) {
		var tmp = new CCollisionWrap(theCollision, E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_RAIL, gameLogic.getBalls().getCueBallInd());
		collisionHist.push(tmp);
		overrideCueBallRailCollisionPhysics(theCollision);
	}
	public virtual void onBallToHoleHit(UnityEngine.Collision theCollision) {
		var tmp = new CCollisionWrap(theCollision, E_COLLISION_TYPE.COLLISON_TYPE_BALL_TO_HOLE, gameLogic.getBalls().getCueBallInd());
		collisionHist.push(tmp);
	}

	public virtual void onBallOutOfTable(int ball) {
		// A ball off the table has no collision, so the wrapper gets null and the ball number is
		// set separately.
		var tmp = new CCollisionWrap(null, E_COLLISION_TYPE.COLLISON_TYPE_OUT_OF_TABLE, gameLogic.getBalls().getCueBallInd());
		tmp.setOutOfTableBallNo(ball);
		collisionHist.push(tmp);
	}
	public virtual void onCueBallJump() {
		var tmp = new CCollisionWrap(null, E_COLLISION_TYPE.COLLISON_TYPE_CUE_BALL_JUMP, gameLogic.getBalls().getCueBallInd());
		collisionHist.push(tmp);
	}
	public virtual bool isPointWin() {
		return false;
	}
	/// <summary>
	/// Assigns the 8-ball groups after a scoring shot, but only while the shooter has none; carom
	/// players own a colour from init and return at once. gameRule picks the shooter's group and
	/// the other player gets the opposite one, so STRIP for the shooter leaves SOLID for the
	/// opponent, or NONE if the rule returned neither. The UI hears OnTargetBallSelected only in
	/// the 8-ball variants, and only when a group was actually picked.
	/// </summary>
	public virtual void handleFirstValidShoot() {
		if(players[(int)playerTurn].getTargetBallType() != E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
			return;
		E_TARGET_BALL_TYPE ballType = gameRule.handleFirstValidShoot();
		E_TARGET_BALL_TYPE tempType = new E_TARGET_BALL_TYPE();
		bool playerCanSelectTargetBall = false;
		if(gameLogic.isPoolType()) {
			if(ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID)
				tempType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP;
			else if(ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP)
				tempType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID;
			else
				tempType = E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE;
			if(playerCount > 1) {
				if((getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) && players[(int)playerTurn].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE && ballType != E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE) {
					playerCanSelectTargetBall = true;
				}
				players[(int)playerTurn].setTargetBallType(ballType);
				if(playerTurn == E_PLAYER_NO.PLAYER_NO_FIRST)
					players[1].setTargetBallType(tempType);
				else
					players[0].setTargetBallType(tempType);
			} else {
				if((getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL || getGameType() == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) && ballType != E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE && players[0].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE) {
					playerCanSelectTargetBall = true;
				}
				players[(int)playerTurn].setTargetBallType(ballType);
			}
		}
		if(playerCanSelectTargetBall)
			gameLogic.getGameCtrlScript().SendMessage("OnTargetBallSelected");
	}
	public virtual void handleFaul() {
		gameRule.handleFaul();
	}
	/// <summary>
	/// With one player the shooter itself is returned, so a lost game in single player is still
	/// credited to slot 0.
	/// </summary>
	public virtual E_PLAYER_NO getOtherPlayer() {
		if(playerCount <= 1)
			return playerTurn;
		return playerTurn == E_PLAYER_NO.PLAYER_NO_FIRST ? E_PLAYER_NO.PLAYER_NO_SECOND : E_PLAYER_NO.PLAYER_NO_FIRST;
	}
	/// <summary>
	/// In carom, before the turn flips, the cue ball index is set from the incoming player's
	/// colour: white gives index 0 and yellow index 1. In single player the turn stays where it is.
	/// gameLogic is told first, then online the data object gets OnTurnChange, then the UI.
	/// </summary>
	public virtual void changeTurn() {
		if(gameLogic.isCaromType() && playerCount > 1) {
			if(playerTurn == E_PLAYER_NO.PLAYER_NO_FIRST) {
				if(getPlayer(1).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE)
					gameLogic.getBalls().setCueBallInd(0);
				else
					gameLogic.getBalls().setCueBallInd(1);
			} else {
				if(getPlayer(0).getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE)
					gameLogic.getBalls().setCueBallInd(0);
				else
					gameLogic.getBalls().setCueBallInd(1);
			}
		}
		if(playerCount > 1) {
			if(playerTurn == E_PLAYER_NO.PLAYER_NO_FIRST)
				playerTurn = E_PLAYER_NO.PLAYER_NO_SECOND;
			else
				playerTurn = E_PLAYER_NO.PLAYER_NO_FIRST;
		}

		gameLogic.gamePlyOnChangeTurn();

		if(isMPEnabled())
			gameLogic.getGameCenterDataObject().SendMessage("OnTurnChange");
		gameLogic.getGameCtrlScript().SendMessage("OnChangeTurn");
	}
	/// <summary>
	/// Stops the clock once a shot is played, so the time spent while the balls roll does not
	/// count; remote turns are left to the other side.
	/// </summary>
	public virtual void onNewShotPre() {
		if(isTurnMpRemotePlayer())
			return;
		if(isShotDurationActive()) {
			gameLogic.getGameCtrlScript().SendMessage("ShotDurationCtrl", "0");
		}
		setTimeoutCheck(false);
	}
	/// <summary>
	/// Runs before the physics: the profile must be set before the AI steering reads it, and the
	/// history is emptied so that only this shot's events are judged. Remote online shots are
	/// skipped.
	/// </summary>
	public virtual void onShootStart() {
		if(isTurnMpRemotePlayer())
			return;
		handlePlayerShotPerformaceProfile();
		gameRule.resetErrString();
		gameRule.onShootStart();
		newShoot = true;
		collisionHist.clear();
		onAiStart();
	}
	/// <summary>
	/// Runs after a game ends. Pool clears both groups so that the next game picks them again;
	/// single-player carom goes back to white, and two-player carom keeps its colours.
	/// </summary>
	public virtual void handleResetBallSelection() {
		if(gameLogic.isPoolType()) {
			if(playerCount > 1) {
				players[0].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE);
				players[1].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE);
			} else
				players[0].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE);
		} else if(gameLogic.isCaromType()) {
			if(playerCount > 1) {
				if(players[0].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE) {
				}
			} else
				players[0].setTargetBallType(E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_WHITE);
		}
	}
	public virtual void onAiStart() {
	}
	/// <summary>
	/// Single player never counts as an AI turn.
	/// </summary>
	public virtual bool isAiTurn() {
		if(playerCount == 1)
			return false;
		return (players[(int)playerTurn].playerType == E_PLAYER.PLAYER_AI);
	}
	/// <summary>
	/// Gives the pause: while aiComplete is true on an AI turn, lastAiTime follows the clock; once
	/// onShootEnd clears the flag it stops moving and handleAI fires 1.6 seconds later. For
	/// example, a shot ending at 10.0 s starts the next AI shot at 11.6 s. The clock check runs
	/// every frame regardless.
	/// </summary>
	public virtual void update() {
		// Wait a Bit before Playing the Shot 
		if(!getSetFinished() && isAiTurn()) {
			if(!aiComplete) {
				if(Time.time - lastAiTime >= 1.6F)
					handleAI();
			} else
				lastAiTime = Time.time;
		}
		handleTimeout();
	}
	public virtual String getPushoutRejetString() {
		return "Pushout Rejected!";
	}
	/// <summary>
	/// Asks the AI for a shot for the current player, stores it for collision steering, and keeps
	/// the line trace only when the shot plans a rail hit. Without a direct pot it declares a
	/// pushout where one is allowed and plays it at force 0.1. Where the rule allows acknowledging
	/// a pushout, the AI rejects it through setPushedOutAck(false), skips its own shot and shows
	/// the rejection text; in that case aiComplete stays false.
	/// </summary>
	public virtual void handleAI() {
		CShootParams tmpParams = new CShootParams();
		CShootSelectParams Aiparams = new CShootSelectParams();
		Aiparams.forceRail = false;
		tmpParams = ai.getShoot(players[(int)playerTurn], gameRule, Aiparams);
		lastShootParams = tmpParams;
		players[(int)playerTurn].setShotParams(lastShootParams);
		aimBallCollisionHandeled = false;
		if(RuntimeServices.ToBool(tmpParams.hasRailHit)) {
			trace.setTrace(tmpParams.lineTrace);
		} else {
			trace.setTrace(null);
		}
		var acted = true;
		if(!tmpParams.directPotHit) {
			if(gameRule.getPushOutAllowed()) {
				gameRule.setPushOut(true);
				tmpParams.force = 0.1F;
				gameLogic.makeAIShoot(tmpParams);
			} else {
				if(getPushOutAckAllowed()) {
					setPushedOutAck(false);
					acted = false;
					gameLogic.aiShootSkiped();
					gameLogic.getGameCtrlScript().SendMessage("ShowBasicMessage", getPushoutRejetString());
				} else
					gameLogic.makeAIShoot(tmpParams);
			}
		} else {
			gameLogic.makeAIShoot(tmpParams);
		}
		if(acted)
			setAiComplete(true);
		else
			setAiComplete(false);
	}
	/// <summary>
	/// Computes an AI shot for a ball group without playing it and without touching
	/// lastShootParams; getAiRailShoot below does the same with forceRail set.
	/// </summary>
	public virtual CShootParams getAiShoot(E_TARGET_BALL_TYPE ballType) {
		CShootParams tmpParams = null;
		CShootSelectParams Aiparams = new CShootSelectParams();
		Aiparams.forceRail = false;
		tmpParams = ai.computeAIShoot(ballType, gameRule, Aiparams);
		return tmpParams;
	}
	public virtual CShootParams getAiRailShoot(E_TARGET_BALL_TYPE ballType) {
		CShootParams tmpParams = null;
		CShootSelectParams Aiparams = new CShootSelectParams();
		Aiparams.forceRail = true;
		tmpParams = ai.computeAIShoot(ballType, gameRule, Aiparams);
		return tmpParams;
	}
	/// <summary>
	/// Replaces the stored trace with a path from the cue ball along dir through at most maxRail
	/// rails, so later rail overrides follow this path.
	/// </summary>
	public virtual CLineTrace getLineTrace(Vector3 dir, int maxRail) {
		CBall cueBall = gameLogic.getBalls().getCueBall();
		CLineTrace ltr = ai.lineTraceGenerate(cueBall, dir, maxRail);
		trace.setTrace(ltr);
		return ltr;
	}
	public virtual void resetPlayerFouls() {
		var k = 0;
		// Covers only the first playerCount slots.
		for(k = 0; k < playerCount; k++)
			players[k].foulCount = 0;
	}
	/// <summary>
	/// Reads experience values. Against the AI, the AI slot reports its avatar's value and the
	/// human the local one; online, the local player reports its value and the remote side -1;
	/// other modes give 0.
	/// </summary>
	public virtual float getPlayerCoin(int no) {
		var type = getGamePlayerType();
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			if(players[no].playerType == E_PLAYER.PLAYER_AI) {
				return playerStore.getObject().getPlayerXp(selectedAvatars[no]);
			} else {
				return playerStore.getObject().getLocalPlayerXp();
			}
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			if(players[no].playerType == E_PLAYER.PLAYER_REAL) {
				return playerStore.getObject().getLocalPlayerXp();
			} else {
				return -1;
			}
		}
		return 0;
	}
	/// <summary>
	/// Same split for the increments, with a remote value available online and the avatar's
	/// increment used in the offline and AI-versus-AI modes.
	/// </summary>
	public virtual float getPlayerCoinInc(int no) {
		var type = getGamePlayerType();
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			if(players[no].playerType == E_PLAYER.PLAYER_AI) {
				return playerStore.getObject().getPlayerXpInc(selectedAvatars[no]);
			} else {
				return playerStore.getObject().getLocalPlayerXpInc();
			}
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			return playerStore.getObject().getPlayerXpInc(selectedAvatars[no]);
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			return playerStore.getObject().getPlayerXpInc(selectedAvatars[no]);
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			return playerStore.getObject().getPlayerXpInc(selectedAvatars[no]);
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			if(players[no].playerType == E_PLAYER.PLAYER_REAL)
				return playerStore.getObject().getLocalPlayerXpInc();
			else
				return playerStore.getObject().getRemotePlayerXpInc();
		}
		return 0;
	}
	public virtual int getShotIndex() {
		return players[(int)playerTurn].getPerformance().getShotIndex();
	}
	public virtual CPerformance getCurrentPlayerPerformance() {
		return players[(int)playerTurn].getPerformance();
	}
	public virtual String getCurrentPlayerPerformanceString() {
		return players[(int)playerTurn].getPerformance().getPerformanceString();
	}
	public virtual float getCurrentPlayerLastPerformance() {
		return players[(int)playerTurn].getPerformance().getLastPerformace();
	}
	public virtual CPerformance getPlayerPerformance(int no) {
		return players[no].getPerformance();
	}
	/// <summary>
	/// Writes each side's last shot performance as its experience increment; against the AI either
	/// slot may hold the AI, so both arrangements are handled. Runs after every judged shot, and
	/// gameLogic is notified in each mode.
	/// </summary>
	public virtual void updateAchievement() {
		var type = getGamePlayerType();
		if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			if(players[0].playerType == E_PLAYER.PLAYER_AI) {
				playerStore.getObject().setPlayerXpInc(selectedAvatars[0], players[0].getPerformance().getLastPerformace());
				playerStore.getObject().setLocalPlayerXpInc(players[1].getPerformance().getLastPerformace());
			} else {
				playerStore.getObject().setPlayerXpInc(selectedAvatars[1], players[1].getPerformance().getLastPerformace());
				playerStore.getObject().setLocalPlayerXpInc(players[0].getPerformance().getLastPerformace());
			}
			gameLogic.notifyPlayerAchivementUpdate();
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			playerStore.getObject().setPlayerXpInc(selectedAvatars[0], players[0].getPerformance().getLastPerformace());
			gameLogic.notifyPlayerAchivementUpdate();
		} else if(type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE || type == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			playerStore.getObject().setPlayerXpInc(selectedAvatars[0], players[0].getPerformance().getLastPerformace());
			playerStore.getObject().setPlayerXpInc(selectedAvatars[1], players[1].getPerformance().getLastPerformace());
			gameLogic.notifyPlayerAchivementUpdate();
		} else if(getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			if(players[0].playerType == E_PLAYER.PLAYER_REAL)
				playerStore.getObject().setLocalPlayerXpInc(players[0].getPerformance().getLastPerformace());
			else
				playerStore.getObject().setLocalPlayerXpInc(players[1].getPerformance().getLastPerformace());
			gameLogic.notifyPlayerAchivementUpdate();
		}
	}
	public virtual void onGameEnd() {
		resetPlayerFouls();
		gameLogic.getGameCtrlScript().SendMessage("OnGameEnded");
	}
	/// <summary>
	/// Order: the rule closes the match, coins are reported, then fouls reset. Against the AI and
	/// online, the set end goes to the UI and the store and club unlocks are checked; other modes
	/// discard the experience increments.
	/// </summary>
	public virtual void onSetEnd() {
		gameRule.onMatchEnd();
		reportScore();
		resetPlayerFouls();
		if(getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI || getGamePlayerType() == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			gameLogic.getGameCtrlScript().SendMessage("OnSetEnd");
			playerStore.getObject().onSetEnd();
			gameLogic.getGameCtrlScript().SendMessage("CheckClubUnlock");
		} else {
			playerStore.getObject().resetXpInc();
		}
	}
	/// <summary>
	/// Judges a finished shot. localPlayer is read before any turn change, so online only the
	/// shooter's side sends OnShootEnd. For a remote online shot this side only advances the rule's
	/// shot counter. Otherwise the newShoot and set-finished guards stop double scoring; a valid
	/// point keeps the turn and adds the score, a miss passes the turn, and a foul passes it and
	/// runs handleFaul.
	/// </summary>
	public virtual void onShootEnd() {
		bool needTurnChange = false;
		var localPlayer = isLocalPlayer();
		setTimeoutCheck(false);
		aimBallCollisionHandeled = false;
		if(isTurnMpRemotePlayer()) {
			gameRule.shootCount = gameRule.shootCount + 1;
			gameRule.firstShoot = false;
		} else {
			if(!newShoot)
				return;
			if(getSetFinished())
				return;
			newShoot = false;
			gameRule.onNewShoot(players[(int)playerTurn].getTargetBallType());
			gameRule.evalShootResult(collisionHist, players[(int)playerTurn], playerTurn);
			if(gameRule.getValidShoot()) {
				if(gameRule.getPointWon()) {
					handleFirstValidShoot();
					gameSet.addScore(playerTurn, gameRule.getLastPoint());
				} else
					needTurnChange = true;
			} else {
				needTurnChange = true;
				handleFaul();
			}
			bool gameEnded = false;
			if(gameLogic.isPoolType()) {
				gameEnded = gameRule.getGameEnd();
			} else if(gameLogic.isCaromType()) {
				// Example: with pointsPerGameCarom 10, a game score reaching 10 ends the game and
				// marks it won by the shooter.
				if(gameSet.getGameScore((int)playerTurn) >= pointsPerGameCarom) {
					gameEnded = true;
					gameRule.gameWon = true;
				}
			}
			updateAchievement();
			if(gameEnded) {
				collisionHist.clear();
				// The winner keeps the turn unless the rule asks for a change; a lost game is
				// credited to the other player, and the turn passes.
				if(gameRule.gameWon) {
					gameSet.setPlayerWon(playerTurn);
					if(gameRule.isChangeOnGameEnd()) {
						needTurnChange = true;
					} else {
						needTurnChange = false;
					}
				} else {
					Debug.Log("other player won");
					gameSet.setPlayerWon(getOtherPlayer());
					needTurnChange = true;
				}
				onGameEnd();
				gameSet.onGameEnd();
				gameRule.onNewGame();
				gameLogic.resetSelectedBall();
				handleResetBallSelection();
				shootCount = 0;
			} else {
				shootCount++;
				shootCountFromStart++;
			}
			// Checked before the turn change, so only an AI that has just shot has its flag
			// cleared for its next shot.
			if(isAiTurn()) {
				setAiComplete(false);
			}
			if(needTurnChange)
				changeTurn();
			collisionHist.clear();
			// Runs after the turn change, so the set end sees the final turn.
			if(gameSet.getSetFinished())
				onSetEnd();
			lastShootTime = Time.time;
			gameLogic.resetSelectedBall();
			gameRule.setNomintedHole(-1);
			if(gameRule.getRespot()) {
				gameRule.handleRespot();
				gameLogic.getGameCtrlScript().SendMessage("OnRespot");
			}
			// The balls are racked again only after the respot handling above.
			if(gameEnded) {
				gameLogic.placeBalls(false);
			}
			// Runs after the turn change, so the marked ball belongs to the next shooter.
			selectAndSetOtherBallNo();
			if(isMPEnabled()) {
				if(localPlayer)
					gameLogic.getGameCenterDataObject().SendMessage("OnShootEnd");
			}
			getShotRefTime();
			gameLogic.getGameCtrlScript().SendMessage("OnShotEnd");
			// Restarts the clock for the next turn unless the set is over.
			if(gameSet.getSetFinished())
				setTimeoutCheck(false);
			else
				setTimeoutCheck(true);
		}
	}
	/// <summary>
	/// Whether ball no may be hit first by the current player. In the 8-ball variants with no group
	/// yet any ball is fine; with stripes, stripes yes, solids no, and the black only once no
	/// stripes remain, with solids mirrored. A number that is none of the three, such as the cue
	/// ball, falls through to true. In 9-ball and 10-ball only the rule's other ball counts, and
	/// carom allows all. A new CGameRule8Ball is made here only to classify numbers.
	/// </summary>
	public virtual bool isShotAllowed(int no) {
		var ballType = new E_TARGET_BALL_TYPE();
		ballType = players[(int)playerTurn].getTargetBallType();
		var mGameRule8Ball = default(CGameRule8Ball);
		if(gameType == E_GAME_TYPE.GAME_TYPE_8_BALL || gameType == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
			mGameRule8Ball = new CGameRule8Ball();
			if(ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE)
				return true;
			if(ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP) {
				if(mGameRule8Ball.isStripBall(no))
					return true;
				if(mGameRule8Ball.isSolidBall(no))
					return false;
				if(mGameRule8Ball.isBlackBall(no)) {
					if(gameLogic.getBalls().getStripBallsCountOnTable8() == 0)
						return true;
					else
						return false;
				}
			} else if(ballType == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID) {
				if(mGameRule8Ball.isSolidBall(no)) {
					return true;
				}
				if(mGameRule8Ball.isStripBall(no)) {
					return false;
				}
				if(mGameRule8Ball.isBlackBall(no)) {
					if(gameLogic.getBalls().getSolidBallsCountOnTable8() == 0)
						return true;
					else
						return false;
				}
			}
		}
		if(gameType == E_GAME_TYPE.GAME_TYPE_9_BALL || gameType == E_GAME_TYPE.GAME_TYPE_10_BALL) {
			if(gameRule.getOtherBall() != no)
				return false;
			else
				return true;
		}
		return true;
	}
	/// <summary>
	/// Marks the ball to aim at next. In 8-ball, no group gives ball 1; a group gives its lowest
	/// number still on the table, or 8 once the group is cleared and the 8 is active, else -1.
	/// Other games take the rule's other ball. The return value is 0 in every case.
	/// </summary>
	public virtual int selectAndSetOtherBallNo() {
		int otherNo = -1;
		if(gameType == E_GAME_TYPE.GAME_TYPE_8_BALL || gameType == E_GAME_TYPE.GAME_TYPE_8_BALL_UK) {
			if(players[(int)playerTurn].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_NONE) {
				otherNo = 1;
			} else if(players[(int)playerTurn].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_SOLID) {
				otherNo = gameLogic.getBalls().getSolidBallLowestNumber();
				if(otherNo == -1 && gameLogic.getBalls().isBallActive(8)) {
					otherNo = 8;
				}
			} else if(players[(int)playerTurn].getTargetBallType() == E_TARGET_BALL_TYPE.TARGET_BALL_TYPE_STRIP) {
				otherNo = gameLogic.getBalls().getStripBallLowestNumber();
				if(otherNo == -1 && gameLogic.getBalls().isBallActive(8)) {
					otherNo = 8;
				}
			}
		} else {
			otherNo = gameRule.getOtherBall();
		}
		gameLogic.getBalls().setOtherBallNo(otherNo);
		return 0;
	}
	public virtual int getShootCount() {
		return shootCount;
	}
	public virtual int getShootCountFromStart() {
		return shootCountFromStart;
	}
	public virtual bool isFirstShoot() {
		return (shootCount == 0);
	}
	public virtual E_TARGET_BALL_TYPE getPlayerTargetBallType(int no) {
		return players[no].getTargetBallType();
	}
	public virtual void showScoreString() {
		String player1ScoreString = null;
		String player2ScoreString = null;
		Rect rect;
		Rect rect2;
		GUIStyle style;
		float xPlayer2;
		float dis;
		Color textColor;
		float alpha;
		Color tempColor;
	}
	public virtual int getPlayerWon() {
		return gameSet.getPlayerWon();
	}
	public virtual String getPlayerWonName() {
		// The winner slot from gameSet indexes players here and selectedAvatars below.
		return players[gameSet.getPlayerWon()].getName();
	}
	public virtual int getPlayerWonInd() {
		return selectedAvatars[gameSet.getPlayerWon()];
	}
	public virtual void showGameResultString() {
		if(gameSet.getSetFinished()) {
			GUIStyle style = new GUIStyle();
			style.fontSize = 20;
			style.normal.textColor = Color.green;
			style.fontStyle = FontStyle.Bold;
			style.alignment = TextAnchor.MiddleCenter;
			// Centred, 300 pixels wide, 60 pixels from the top.
			Rect rect = new Rect(Screen.width / 2 - 150, 60, 300, 20);
			GUI.Label(rect, getPlayerWonName() + " is Won", style);
		}
	}
	public virtual void showErrorString() {
		if(gameRule.faulString != String.Empty) {
			GUIStyle style = new GUIStyle();
			style.fontSize = 20;
			style.normal.textColor = Color.red;
			// Alpha falls linearly from 1 to 0 over the 5 seconds after lastShootTime; for example
			// 2 seconds later it is (5 - 2) / 5 = 0.6, and it is clamped at 0.
			var elapsedTime = (5 - (Time.time - lastShootTime)) / 5;
			if(elapsedTime < 0)
				elapsedTime = 0;
			Rect rect2;
			var tempColor = style.normal.textColor;
			var alpha = elapsedTime;
			tempColor.a = alpha;
			var textColor = tempColor;
			style.normal.textColor = textColor;
			style.fontStyle = FontStyle.Bold;
			style.alignment = TextAnchor.MiddleCenter;
			rect2 = new Rect(Screen.width / 2 - 150, 120, 300, 20);
			GUI.Label(rect2, gameRule.faulString, style);
		}
	}
	/// <summary>
	/// Same fade as showErrorString without drawing anything; 0 when there is no foul text.
	/// </summary>
	public virtual float getErrorStringAlpha() {
		float retVal = 0;
		if(gameRule.faulString != String.Empty) {
			var elapsedTime = (5 - (Time.time - lastShootTime)) / 5;
			if(elapsedTime < 0)
				elapsedTime = 0;
			retVal = elapsedTime;
		}
		return retVal;
	}
	public virtual String getErrorString() {
		return gameRule.faulString;
	}
	public virtual void setupRack() {
		gameRule.setupRack(getTableParams());
	}
	public virtual void onGUI() {
		showScoreString();
	}
	public virtual bool isBallAtHand() {
		return gameRule.isCueBallAtHand;
	}
	public virtual int getPlayerCount() {
		return playerCount;
	}
	public virtual String getPlayerName(int no) {
		return players[no].name;
	}
	public virtual int getPlayerGameScore(int no) {
		return gameSet.getGameScore(no);
	}
	public virtual int getPlayerMatchScore(int no) {
		return gameSet.getMatchScore(no);
	}
	public virtual void setPlayerGameScore(int no, int score) {
		gameSet.setGameScore(no, score);
	}
	public virtual void setPlayerMatchScore(int no, int score) {
		gameSet.setMatchScore(no, score);
	}
	public virtual bool getSetFinished() {
		return gameSet.getSetFinished();
	}
	/// <summary>
	/// Online, only the local shooter may nominate a pocket.
	/// </summary>
	public virtual bool getNominatedHoleEn() {
		bool tb = gameRule.getNominatedHoleEn(players[(int)getPlayerTurn()].getTargetBallType());
		if(!isMPEnabled())
			return tb;
		if(!isLocalPlayer())
			return false;
		return tb;
	}
	public virtual void setNomintedHole(int no) {
		gameRule.setNomintedHole(no);
	}
	/// <summary>
	/// A false ack changes the turn first. The rule's acknowledgement flag is cleared either way,
	/// the clock restarts and the UI gets OnShotEnd; when the turn then lands on the AI, the clock
	/// display is hidden.
	/// </summary>
	public virtual void setPushedOutAck(bool ack) {
		if(!ack)
			changeTurn();
		gameRule.setPushedOutAck(false);
		getShotRefTime();
		gameLogic.getGameCtrlScript().SendMessage("OnShotEnd");
		setTimeoutCheck(true);
		if(!ack && isAiTurn()) {
			gameLogic.getGameCtrlScript().SendMessage("ShotDurationCtrl", "0");
		}
	}
	public virtual void setPushOut(bool en) {
		gameRule.setPushOut(en);
	}
	public virtual bool getPushOutAllowed() {
		return gameRule.getPushOutAllowed();
	}
	public virtual bool getPushOutAckAllowed() {
		return gameRule.getPushOutAckAllowed();
	}
	public virtual bool getRematch() {
		// True once the set is finished.
		return gameSet.getSetFinished() ? true : false;
	}
	/// <summary>
	/// init builds a new rule and AI without the table, so the old rect is saved and applied again;
	/// the stored settings are passed back into init to repeat the same match.
	/// </summary>
	public virtual void reMatch() {
		Rect trect = getTableParams();
		init(gameType, playerType, gameCountIn, aiSkill, pointsPerGameCarom, isFirstPlayerRandom, playerName, selectedAvatars, shotDuration, guideLineEn, isLocalMpGame);
		setTableParams(trect);
		gameLogic.placeBalls(false);
		gameLogic.guiSetTopView(false, false);
		InitTimeoutCheck();
	}
	public virtual int getCurrentBallToShoot() {
		return gameRule.getCurrentBallToShoot();
	}
	public virtual void getSelectedAvatars(int[] avatars) {
		avatars[0] = selectedAvatars[0];
		avatars[1] = selectedAvatars[1];
	}
	public virtual int getPlayerInd(int no) {
		return selectedAvatars[no];
	}
	public virtual String getYouString() {
		return "key_you";
	}
	/// <summary>
	/// Human sides show the text from getYouString, AI and other players their names; an unknown
	/// mode gives null.
	/// </summary>
	public virtual String getPlayerDisplayName(int turn) {
		if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_SINGLE_PLAYER) {
			return getYouString();
		} else if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_AI_TO_AI) {
			return playerName[turn];
		} else if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			if(players[turn].playerType == E_PLAYER.PLAYER_AI)
				return playerName[turn];
			else
				return getYouString();
		} else if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_OFFLINE) {
			return playerName[turn];
		} else if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			return playerName[turn];
		}
		return null;
	}
	/// <summary>
	/// Against the computer and online the local player, the first, gives up the match whatever the
	/// turn; two players on one phone, the player whose turn it is. The other side wins the set.
	/// </summary>
	public virtual void resign() {
		var resigner = (playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI || isMPEnabled()) ? E_PLAYER_NO.PLAYER_NO_FIRST : playerTurn;
		// With one player the resigner's own slot is passed as the winner; otherwise the other
		// slot, so 1 - 0 = 1 when the first player resigns.
		setMPMatchEndedWithWinner(true, playerCount <= 1 ? (int)resigner : 1 - (int)resigner);
	}
	/// <summary>
	/// Coins are computed only against the AI and online; the loser is whichever slot is not the
	/// winner.
	/// </summary>
	public virtual void reportScore() {
		var winner = default(int);
		var loser = default(int);
		winner = gameSet.getPlayerWon();
		if(winner == 0)
			loser = 1;
		else
			loser = 0;
		if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_REAL_TO_AI) {
			computeAndUpdateScore(winner, loser);
		} else if(playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE) {
			computeAndUpdateScore(winner, loser);
		}
	}
	/// <summary>
	/// The 25 is replaced by the club fee. The winner gets twice the fee plus the challenge bonus,
	/// the loser 0: with fee 100, guide line off and short shots the bonus is 3 × 100, so the
	/// winner gets 500.
	/// </summary>
	public virtual void computeAndUpdateScore(int winner, int looser) {
		int baseChallengeCoin = 25;
		baseChallengeCoin = gameLogic.getClubFee();
		var cf = getChallengeModeCoin(baseChallengeCoin, guideLineEn, shotDuration);
		playerStore.getObject().setCoinInc(selectedAvatars[winner], 2 * baseChallengeCoin + cf, true);
		playerStore.getObject().setCoinInc(selectedAvatars[looser], 0, true);
	}
	public virtual int getWinnerScore() {
		return newScoreWinner;
	}
	public virtual int getLooserScore() {
		return newScoreLooser;
	}
	public virtual bool isMPEnabled() {
		return (playerType == E_GAME_PLAYER_TYPE.PLAYER_TYPE_TWO_PLAYER_ONLINE);
	}
	public virtual bool isTurnMpLocalPlayer() {
		// False outside online games, like isTurnMpRemotePlayer below.
		var ret = isMPEnabled();
		if(ret) {
			ret = isLocalPlayer();
		}
		return ret;
	}
	public virtual bool isTurnMpRemotePlayer() {
		var ret = isMPEnabled();
		if(ret) {
			ret = isRemotePlayer();
		}
		return ret;
	}
	public virtual void setPlayer(E_PLAYER_NO no, E_PLAYER player) {
	}
	/// <summary>
	/// REAL counts as local, so in offline two-player games both sides qualify.
	/// </summary>
	public virtual bool isLocalPlayer() {
		bool ret = false;
		if(players[(int)playerTurn].playerType == E_PLAYER.PLAYER_REAL)
			ret = true;
		return ret;
	}
	public virtual bool isRemotePlayer() {
		bool ret = false;
		if(players[(int)playerTurn].playerType == E_PLAYER.PLAYER_REMOTE)
			ret = true;
		return ret;
	}
	/// <summary>
	/// On an online timeout the shot counts as a start followed by an end with an empty history;
	/// both calls return at once on a remote turn.
	/// </summary>
	public virtual void mpTimeout() {
		onShootStart();
		onShootEnd();
	}
	public virtual void setMPGameScore(E_PLAYER_NO no, int score) {
		setPlayerGameScore((int)no, score);
	}
	public virtual void setMPGamsetMPGameEndedeScore(E_PLAYER_NO no, int score) {
		setPlayerGameScore((int)no, score);
	}
	public virtual void setMPMatchScore(E_PLAYER_NO no, int score) {
		setPlayerMatchScore((int)no, score);
	}
	/// <summary>
	/// Applies a turn received online and does nothing if it is unchanged; unlike changeTurn it
	/// sends nothing back and does not switch the carom cue ball.
	/// </summary>
	public virtual void setMPTurn(E_PLAYER_NO no) {
		if(playerTurn != no) {
			playerTurn = no;
			gameLogic.gamePlyOnChangeTurn();
			gameLogic.getGameCtrlScript().SendMessage("OnChangeTurn");
		}
	}
	public virtual void setMPGameEnded(bool ended) {
	}
	/// <summary>
	/// The winner is chosen by match score, and a tie such as 2 to 2 goes to the second player.
	/// </summary>
	public virtual void setMPMatchEnded(bool ended) {
		if(ended) {
			if(getPlayerMatchScore(0) > getPlayerMatchScore(1))
				gameSet.setPlayerWon(E_PLAYER_NO.PLAYER_NO_FIRST);
			else
				gameSet.setPlayerWon(E_PLAYER_NO.PLAYER_NO_SECOND);
			gameSet.setSetFinished(ended);
			onSetEnd();
		}
	}
	/// <summary>
	/// Ignored once the set is finished, so a second report cannot change the winner or repeat the
	/// onSetEnd rewards. no 0 picks the first player, any other value the second.
	/// </summary>
	public virtual void setMPMatchEndedWithWinner(bool ended, int no) {
		Debug.Log("You lost, you will pay for it-1");
		if(ended && !gameSet.getSetFinished()) {
			Debug.Log("You lost, you will pay for it-2");
			if(no == 0)
				gameSet.setPlayerWon(E_PLAYER_NO.PLAYER_NO_FIRST);
			else
				gameSet.setPlayerWon(E_PLAYER_NO.PLAYER_NO_SECOND);
			gameSet.setSetFinished(ended);
			onSetEnd();
		}
	}
	public virtual bool getMPMatchEnded() {
		return gameSet.getSetFinished();
	}
	public virtual CShootParams getUserShootParams() {
		return players[(int)playerTurn].getShotParams();
	}
	public virtual CPlayer[] getPlayers() {
		return players;
	}
	public virtual CPlayer getPlayer(int ind) {
		return players[ind];
	}
	/// <summary>
	/// Classifies from this object's own gameType; handlePlayerShotPerformaceProfile uses these,
	/// while most other checks here ask gameLogic.
	/// </summary>
	public virtual bool isPoolType() {
		var type = getGameType();
		if(type == E_GAME_TYPE.GAME_TYPE_9_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL || type == E_GAME_TYPE.GAME_TYPE_8_BALL_UK || type == E_GAME_TYPE.GAME_TYPE_10_BALL)
			return true;
		return false;
	}
	public virtual bool isCaromType() {
		var type = getGameType();
		if(type == E_GAME_TYPE.GAME_TYPE_0_CUSHION || type == E_GAME_TYPE.GAME_TYPE_1_CUSHION || type == E_GAME_TYPE.GAME_TYPE_3_CUSHION)
			return true;
		return false;
	}
	public virtual CGameSet getGameSet() {
		return gameSet;
	}
	public virtual void setTimeoutCheck(bool en) {
		timeoutCheckEn = en;
	}
	/// <summary>
	/// While enabled, updates the remaining time each frame. Past the limit it turns itself off, so
	/// it fires only once, and forces the shot to end, whose end starts the next turn's clock.
	/// </summary>
	public virtual bool handleTimeout() {
		bool retVal = default(bool);
		if(!timeoutCheckEn) {
			retVal = false;
		} else {
			if(isShotDurationActive()) {
				// Example: duration 10 with the clock started at 100 leaves 2.5 seconds at 107.5;
				// past 110 the timeout fires.
				var elapsedTime = Time.time - turnRefTime;
				remaingShotTime = shotTimeoutDuration - elapsedTime;
				if(elapsedTime > shotTimeoutDuration) {
					setTimeoutCheck(false);
					gameLogic.onNewShot();
					gameLogic.endSimulation(true);
				}
			}
			retVal = false;
		}
		return retVal;
	}
	public virtual float getShotRemaningTime() {
		return remaingShotTime;
	}
	public virtual float getShotDuration() {
		return shotTimeoutDuration;
	}
	/// <summary>
	/// Despite the get prefix, restarts the clock's reference time at now.
	/// </summary>
	public virtual void getShotRefTime() {
		turnRefTime = Time.time;
	}
	/// <summary>
	/// Infinite is a million seconds, so the clock counts but does not run out in practice; an
	/// unlisted value gives 0, which turns the clock off.
	/// </summary>
	public static float getTimeoutDurations(E_SHOT_DURATION dur) {
		if(dur == E_SHOT_DURATION.SHOT_DURATION_INFINITE)
			return 1000000F;
		else if(dur == E_SHOT_DURATION.SHOT_DURATION_LOCAL_MP)
			return 25F;
		else if(dur == E_SHOT_DURATION.SHOT_DURATION_NORMAL)
			return 10F;
		else if(dur == E_SHOT_DURATION.SHOT_DURATION_SHORT)
			return 7.5F;
		else if(dur == E_SHOT_DURATION.SHOT_DURATION_EXTREMELY_SHORT)
			return 5F;
		return 0;
	}
	/// <summary>
	/// On human turns the clock runs when the game is not online and has a non-zero duration; on AI
	/// turns only in local multiplayer games. Online human turns get no clock from this.
	/// </summary>
	public virtual bool isShotDurationActive() {
		var retVal = default(bool);
		if(!isAiTurn()) {
			if(!isMPEnabled() && shotTimeoutDuration != 0)
				retVal = true;
		} else {
			retVal = isLocalMpGame;
			if(retVal)
				retVal = (shotTimeoutDuration != 0);
		}
		return retVal;
	}
	public virtual bool getLocalMpGame() {
		return isLocalMpGame;
	}
	public virtual bool isShotDurationEnabledGame() {
		return (!isMPEnabled() && shotTimeoutDuration != 0);
	}
	/// <summary>
	/// The multiplier is 0 with the guide line on and 2 with it off, plus 1 for
	/// SHOT_DURATION_SHORT; extremely short shots add nothing. Example: fee 50 with the guide line
	/// off and normal shots gives 100.
	/// </summary>
	public static int getChallengeModeCoin(int baseFee, bool guideEn, E_SHOT_DURATION shotDur) {
		int multi = 0;
		if(guideEn) {
			if(shotDur == E_SHOT_DURATION.SHOT_DURATION_SHORT)
				multi++;
		} else {
			multi += 2;
			if(shotDur == E_SHOT_DURATION.SHOT_DURATION_SHORT)
				multi++;
		}
		return multi * baseFee;
	}
	/// <summary>
	/// The float fee is truncated to int, so 12.9 becomes 12.
	/// </summary>
	public virtual float getChallengeCoin(float baseFee) {
		return getChallengeModeCoin((int)baseFee, guideLineEn, shotDuration);
	}
}
