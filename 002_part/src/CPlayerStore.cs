/*
 * Keeps the game's whole player roster in one array of player units, along with the experience
 * curve, the cue store and a set of flags saved in PlayerPrefs. The array holds the AI opponents
 * plus the local and remote human slots. A caller constructs the store and then calls init before
 * anything else, because init creates the players array, the level bands and the cue store that
 * nearly every other method reads. During play, experience first builds up in each unit's xpInc.
 * addXpIncToTotalXp then moves it into the totals, and onSetEnd turns those totals into levels and
 * opponent unlocks, reporting each one to the scene's game logic. Coin, win, loss and rating
 * methods change individual units and usually save every unit right away.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// Serializable store object for the player roster. Most of its per-player state lives in
/// CPlayerUnit objects, and it only reaches PlayerPrefs directly for global flags such as the ad,
/// version, tutorial and purchase keys.
/// </summary>
[Serializable]
public class CPlayerStore
{
	/// <summary>
	/// Held as "major.minor" text. init compares it with the version saved in PlayerPrefs, and the
	/// getMajorVersion and getMinorVersion helpers split it at the dot.
	/// </summary>
	private String appVersion;
	private String appLeastMPCompatibleVersion;
	/// <summary>
	/// When true, init clears every PlayerPrefs key and writes defaults back before it loads
	/// anything.
	/// </summary>
	private Boolean resetAllSavedData;
	private int resetScores;
	/// <summary>
	/// Fixed by init at 18. Every loop over players uses this value rather than the array length.
	/// </summary>
	private int playerCount;
	private String localPlayerName;
	private int localPlayerScore;
	/// <summary>
	/// Looked up by scene object name in init. onSetEnd, setPlayerWon and setPlayerLost look it up
	/// again if it is null.
	/// </summary>
	private ScGameLogicPoolGames gameLogic;
	/// <summary>
	/// The highest level. It sets the end of the last level band, the clamp in
	/// getXpRequiredForNextLevel and the limit of the level-up scan.
	/// </summary>
	private int MAX_LEVEL;
	private int levelPartCount;
	/// <summary>
	/// Nine contiguous experience bands built by initLevelParts. getLevelCost walks them in order.
	/// </summary>
	private CLevelPart[] levelParts;
	/// <summary>
	/// Set only through setNetTime. When false, the coin run-out time is neither saved nor
	/// computed.
	/// </summary>
	private Boolean isNetTimeAvailable;
	private DateTime netTime;
	private Boolean versionChange;
	private Boolean hasTutorial;
	private E_MAIN_AD mainAd;
	/// <summary>
	/// Indexed by slot number. The E_PLAYER_IND values pick out the local (main) and remote human
	/// slots.
	/// </summary>
	private CPlayerUnit[] players;
	private CCueStore cueStore;

	/// <summary>
	/// Only sets defaults. The players array and the level bands stay null until init runs. Both
	/// branches of the platform check assign CHART_BOOST, so mainAd starts with that value until
	/// setMainAd or loadMainAd changes it.
	/// </summary>
	public CPlayerStore()
	{
		appVersion = "5.6";
		appLeastMPCompatibleVersion = "3.6";
		MAX_LEVEL = 75;
		hasTutorial = true;
		mainAd = E_MAIN_AD.STARTAPP;
		if (Application.platform == RuntimePlatform.Android)
		{
			mainAd = E_MAIN_AD.CHART_BOOST;
		}
		else
		{
			mainAd = E_MAIN_AD.CHART_BOOST;
		}
	}
	/// <summary>
	/// Returns the text before the first dot as an integer, so "5.6" gives 5. The string must
	/// contain a dot: otherwise IndexOf returns -1 and Substring(0, -1) throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public virtual int getMajorVersion(String ver)
	{
		int dotIndex = ver.IndexOf(".");
		String majorVersion = ver.Substring(0, dotIndex);
		return UnityBuiltins.parseInt(majorVersion);
	}

	/// <summary>
	/// Returns everything after the first dot as an integer, so "3.12" gives 12, not 1. With no
	/// dot, dotIndex is -1 and the whole string is parsed.
	/// </summary>
	public virtual int getMinorVersion(String ver)
	{
		int dotIndex = ver.IndexOf(".");
		String minorVersion = ver.Substring(dotIndex+1, ver.Length-dotIndex-1);
		return UnityBuiltins.parseInt(minorVersion);
	}

	public virtual int getAppMajorVersion()
	{
		return getMajorVersion(appVersion);
	}

	public virtual int getAppMinorVersion()
	{
		return getMinorVersion(appVersion);
	}

	public virtual int getMPCompatibleMajorVersion()
	{
		return getMajorVersion(appLeastMPCompatibleVersion);
	}

	public virtual int getMPCompatibleMinorVersion()
	{
		return getMinorVersion(appLeastMPCompatibleVersion);
	}

	public virtual Boolean isResetAllSavedData()
	{
		return resetAllSavedData;
	}

	/// <summary>
	/// Returns true for every slot index except the local (main) and remote human slots.
	/// </summary>
	public virtual Boolean isAiPlayer(int ind)
	{
		Boolean result;
		if (!((ind != (int)E_PLAYER_IND.PLAYER_IND_MAIN) && (ind != (int)E_PLAYER_IND.PLAYER_IND_REMOTE)))
		{
			result = false;
		}
		else
		{
			result = true;
		}
		return result;
	}

	/// <summary>
	/// Does not check bounds, so an index outside 0..playerCount-1 throws IndexOutOfRangeException.
	/// Methods that take a slot number share this precondition.
	/// </summary>
	public virtual CPlayerUnit getPlayer(int ind)
	{
		return players[ind];
	}

	public virtual E_MAIN_AD getMainAd()
	{
		return mainAd;
	}

	/// <summary>
	/// Must run once before the other methods are used. The steps happen in this order: level
	/// bands, units with their default profiles, match parameters, an optional full reset,
	/// load-or-save for each slot, level-based unlocks, loading the cue store, and finally the
	/// version check.
	/// </summary>
	public virtual void init()
	{
		int i;
		int j;
		versionChange = false;
		// Comes first so the level bands exist before any experience threshold can be queried.
		initLevelParts();
		playerCount = 18;
		players = new CPlayerUnit[playerCount];
		for(i=0;i<playerCount;i++ ) {
			players[i] = new CPlayerUnit();
		}
		cueStore = new CCueStore();
		cueStore.init();
		// Depends on the scene having an object named MainCamera with this component. If either is
		// missing, Find or the cast leaves gameLogic null or throws here.
		gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		// The profile values written from here on are defaults. A slot with no saved record gets
		// exactly these values written by the save loop further down.
		players[0].playerName = "Kate";
		players[0].playerSprite = "kateTransp";
		players[0].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR;
		players[0].isUnlocked = false;
		players[0].unlockedAtLevel = 0;
		players[0].price = 0;
		players[0].xpMutiplier = 1.0f;
		setInfo(0, "Kate is a beginner player.\nBut be carefull");
		players[0].playerInd = 0;
		players[3].playerName = "Free";
		players[3].playerSprite = "freeTransp";
		players[3].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED;
		players[3].isUnlocked = false;
		players[3].unlockedAtLevel = 3;
		players[3].price = 0.99F;
		players[3].xpMutiplier = 2.0f;
		setInfo(3, "Great player.\nDifficult to beat him!\nGet Ready for his advanced shot techniques");
		players[3].playerInd = 3;
		players[4].playerName = "Cindy";
		players[4].playerSprite = "cindyTransp";
		players[4].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED;
		players[4].isUnlocked = false;
		players[4].unlockedAtLevel = 12;
		players[4].price = 1.99F;
		players[4].xpMutiplier = 3.0f;
		setInfo(4, "Brilliant and Beatifull.\nYou may be in trouble!\nImprove your skill with her");
		players[4].playerInd = 4;
		players[1].playerName = "Will";
		players[1].playerSprite = "willTransp";
		players[1].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT;
		players[1].isUnlocked = false;
		players[1].unlockedAtLevel = 22;
		players[1].price = 2.99F;
		players[1].xpMutiplier = 4.0f;
		setInfo(1, "Will is one of the best players in the club.\nGet Ready for his advanced shot techniques");
		players[1].playerInd = 1;
		players[10].playerName = "Maggie";
		players[10].playerSprite = "maggieTransp";
		players[10].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[10].isUnlocked = false;
		players[10].unlockedAtLevel = 32;
		players[10].price = 3.99F;
		players[10].xpMutiplier = 5.0f;
		setInfo(10, "Maggie is a master of cue sports.\nYou need to be very skillful to beat her");
		players[10].playerInd = 10;
		players[15].playerName = "Xavier";
		players[15].playerSprite = "xavierTransp";
		players[15].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[15].isUnlocked = false;
		players[15].unlockedAtLevel = 40;
		players[15].price = 4.99F;
		players[15].xpMutiplier = 32.0f;
		setInfo(15, "Xavier is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[15].playerInd = 15;
		// The human slots are set up through their enum indices. The remote slot starts unlocked
		// and the local slot does not.
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].playerName = "LocalPlayer";
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].playerSprite = "avatar3";
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isUnlocked = false;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].unlockedAtLevel = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].price = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].xpMutiplier = 1.0f;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].useUserPhoto = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].playerInd = (int)E_PLAYER_IND.PLAYER_IND_MAIN;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].playerName = "RemotePlayer";
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].playerSprite = "avatar2";
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].isUnlocked = true;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].unlockedAtLevel = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].price = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].xpMutiplier = 1.0f;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].useUserPhoto = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].playerInd = (int)E_PLAYER_IND.PLAYER_IND_REMOTE;
		// j is reused as the slot index for each remaining opponent, so each block below writes to
		// the slot assigned just above it.
		j = 9;
		players[j].playerName = "Dorian";
		players[j].playerSprite = "marlo";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Marlo is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 17;
		players[j].playerName = "Red";
		players[j].playerSprite = "tessa";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Tessa is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 2;
		players[j].playerName = "Bar";
		players[j].playerSprite = "bar";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Bar is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 11;
		players[j].playerName = "Pars";
		players[j].playerSprite = "salivian";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Sulivian is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 13;
		players[j].playerName = "X Men";
		players[j].playerSprite = "steve";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Steve is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 12;
		players[j].playerName = "Jane";
		players[j].playerSprite = "janette";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Janette is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 14;
		players[j].playerName = "Blonde";
		players[j].playerSprite = "candice";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Candice is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 5;
		players[j].playerName = "Blue";
		players[j].playerSprite = "chinese";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Chinese is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 16;
		players[j].playerName = "Hollis";
		players[j].playerSprite = "quinn";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Quinn is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		j = 8;
		players[j].playerName = "Orange";
		players[j].playerSprite = "ugly";
		players[j].skill = E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER;
		players[j].isUnlocked = false;
		players[j].unlockedAtLevel = 40;
		players[j].price = 4.99F;
		players[j].xpMutiplier = 32.0f;
		setInfo(j, "Ugly is grand master of billard\nExtremely difficult to defeat him!\nGet Ready for Crying!");
		players[j].playerInd = j;
		localPlayerName = "LocalPlayer";
		// Uses the skill-point table, so SKILLED gives 1000.
		localPlayerScore = getSkillPoint(E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED);
		// Match parameters are set for slots 0 to 5 and 8 to 17. Slots 6 and 7 get none here.
		players[0].setMatchParams(25, 0, 1.0f, 0, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR);
		players[1].setMatchParams(50, 0, 1.0f, 0, E_SHOT_DURATION.SHOT_DURATION_NORMAL, true, E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR);
		players[2].setMatchParams(75, 0, 2.0f, 0, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR);
		players[3].setMatchParams(100, 0, 2.0f, 0, E_SHOT_DURATION.SHOT_DURATION_INFINITE, false, E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR);
		players[4].setMatchParams(250, 500, 4.0f, 0, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED);
		players[5].setMatchParams(300, 750, 4.0f, 2, E_SHOT_DURATION.SHOT_DURATION_SHORT, true, E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED);
		players[8].setMatchParams(400, 1000, 6.0f, 4, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_PRO);
		players[9].setMatchParams(500, 1250, 6.0f, 6, E_SHOT_DURATION.SHOT_DURATION_INFINITE, false, E_GAME_AI_SKILL.GAME_AI_SKILL_PRO);
		players[10].setMatchParams(750, 2000, 8.0f, 8, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK);
		players[11].setMatchParams(1000, 2500, 12.0f, 10, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT);
		players[12].setMatchParams(1250, 3000, 12.0f, 15, E_SHOT_DURATION.SHOT_DURATION_SHORT, true, E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT);
		players[13].setMatchParams(1500, 3500, 16.0f, 20, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE);
		players[14].setMatchParams(2000, 5000, 20.0f, 25, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER);
		players[15].setMatchParams(2500, 10000, 24.0f, 30, E_SHOT_DURATION.SHOT_DURATION_INFINITE, false, E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER);
		players[16].setMatchParams(3000, 25000, 28.0f, 40, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER);
		players[17].setMatchParams(5000, 50000, 32.0f, 50, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT);
		// A full reset wipes every PlayerPrefs key and writes back all units and global flags. It
		// also stores an empty version string, so the version check at the end of init sees a
		// mismatch and sets versionChange.
		if (resetAllSavedData)
		{
			PlayerPrefs.DeleteAll();
			for(i=0;i<playerCount;i++ ) {
				players[i].save();
			}
			setHasAtleastOnePurshaceItem(false);
			setAdActive();
			setVersion(string.Empty);
			saveHasTutorial();
		}
		// A slot with no saved record saves its defaults and also resets the purchase and ad
		// flags. A slot that has a record loads it, and load can replace the defaults set above.
		for(i=0;i<playerCount;i++ ) {
			if (!players[i].isSaved())
			{
				setHasAtleastOnePurshaceItem(false);
				setAdActive();
				players[i].save();
			}
			else
			{
				players[i].load();
				players[i].print();
			}
		}
		// Slots 0 to 4 are forced unlocked after loading, so saved data cannot lock them again.
		// The unlock loop below skips them because they are already unlocked, so init does not
		// save this change.
		players[0].isUnlocked = true;
		players[1].isUnlocked = true;
		players[2].isUnlocked = true;
		players[3].isUnlocked = true;
		players[4].isUnlocked = true;
		int levelSoFar;
		// Read after loading, so the saved local level decides which opponents unlock.
		levelSoFar = getLevel((int)E_PLAYER_IND.PLAYER_IND_MAIN);
		// Unlocks every AI opponent whose unlockedAtLevel is at or below the local level. For
		// example, level 12 unlocks slots that need 0, 3 or 12. Only units unlocked by this loop
		// are saved here.
		for(i=0;i<playerCount;i++ ) {
			if ((i == (int)E_PLAYER_IND.PLAYER_IND_MAIN) || (i == (int)E_PLAYER_IND.PLAYER_IND_REMOTE))
			{
				continue;
			}
			if (players[i].isUnlocked)
			{
				continue;
			}
			if (levelSoFar >= players[i].unlockedAtLevel)
			{
				players[i].isUnlocked = true;
				players[i].save();
			}
		}
		cueStore.load();
		// GetString returns an empty string when the key is absent. A first launch therefore
		// counts as a version change too, and clearing the rated flag lets askAppRate prompt
		// again.
		if (appVersion != getVersion())
		{
			setVersionChange(true);
			resetAppRated();
		}
		// Stored after the comparison, so later launches of the same build find a match.
		setVersion(appVersion);
		loadHasTutorial();
	}

	public virtual void setLocalPlayerCue(String name)
	{
		// Changes only the in-memory unit. The name is persisted when that unit is next saved.
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].setCurrentCueName(name);
	}

	/// <summary>
	/// Looks up the main slot's current cue name in the cue store. The result is whatever
	/// CCueStore.getCue returns for that name.
	/// </summary>
	public virtual CCue getLocalPlayerCue()
	{
		return getCue(players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].getCurrentCueName());
	}

	public virtual CCue getRemotePlayerCue()
	{
		return getCue(players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].getCurrentCueName());
	}

	public virtual CCue getCue(String name)
	{
		return cueStore.getCue(name);
	}

	public virtual CCue[] getCues()
	{
		return cueStore.getCues();
	}

	public virtual CCueStore getCueStore()
	{
		return cueStore;
	}

	/// <summary>
	/// Saves the enum's integer value so that loadMainAd can restore it.
	/// </summary>
	public virtual void setMainAd(E_MAIN_AD type)
	{
		mainAd = type;
		PlayerPrefs.SetInt("_mainAd", (int)type);
	}

	/// <summary>
	/// GetInt returns 0 for a missing key, so 0 is treated as nothing saved and mainAd is left
	/// unchanged. An enum member whose value is 0 therefore cannot be restored this way.
	/// </summary>
	public virtual void loadMainAd()
	{
		int type = PlayerPrefs.GetInt("_mainAd");
		if (type != 0)
		{
			mainAd = (E_MAIN_AD)type;
		}
	}

	/// <summary>
	/// The flag is stored inverted: 0, or a missing key, means the tutorial is on. A fresh install
	/// therefore shows it.
	/// </summary>
	public virtual void loadHasTutorial()
	{
		int value = PlayerPrefs.GetInt("_hasTutorial");
		if (value == 0)
		{
			hasTutorial = true;
		}
		else
		{
			hasTutorial = false;
		}
	}

	public virtual void saveHasTutorial()
	{
		if (hasTutorial)
		{
			PlayerPrefs.SetInt("_hasTutorial", 0);
		}
		else
		{
			PlayerPrefs.SetInt("_hasTutorial", 1);
		}
	}

	/// <summary>
	/// Changes memory only. Call saveHasTutorial to persist it.
	/// </summary>
	public virtual void setHasTutorial(Boolean en)
	{
		hasTutorial = en;
	}

	public virtual Boolean getHasTutorial()
	{
		return hasTutorial;
	}

	public virtual Boolean getVersionChange()
	{
		return versionChange;
	}

	public virtual void setVersionChange(Boolean en)
	{
		versionChange = en;
	}

	/// <summary>
	/// getLocalPlayerCoinRunOutElpTime and setCoin read these values. Pass false when no network
	/// time is known.
	/// </summary>
	public virtual void setNetTime(Boolean isAvailable, DateTime dt)
	{
		isNetTimeAvailable = isAvailable;
		netTime = dt;
	}

	public virtual void setHasAtleastOnePurshaceItem(Boolean en)
	{
		if (en)
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("local_player", "_one_plus_purshace"), 1);
		}
		else
		{
			PlayerPrefs.SetInt(RuntimeServices.op_Addition("local_player", "_one_plus_purshace"), 0);
		}
	}

	/// <summary>
	/// Any stored value other than 1, including a missing key, reads as false.
	/// </summary>
	public virtual Boolean getHasAtleastOnePurshaceItem()
	{
		Boolean isRemoved;
		isRemoved = PlayerPrefs.GetInt(RuntimeServices.op_Addition("local_player", "_one_plus_purshace")) == 1 ? true : false;
		return isRemoved;
	}

	/// <summary>
	/// Reads the main slot's flag whatever ind is passed.
	/// </summary>
	public virtual int isFreeAppClicked(int ind)
	{
		return players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].freeApp1Clicked;
	}

	/// <summary>
	/// Sets the main slot's flag whatever ind is passed, and saves that slot at once.
	/// </summary>
	public virtual void setFreeAppClicked(int ind)
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].freeApp1Clicked = 1;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
	}

	/// <summary>
	/// Only a stored 1 counts as removed. A missing key reads as 0, so ads count as active.
	/// </summary>
	public virtual Boolean isAdRemoved()
	{
		return PlayerPrefs.GetInt("local_player_ad_removed") == 1 ? true : false;
	}

	public virtual void setAdRemoved()
	{
		PlayerPrefs.SetInt("local_player_ad_removed", 1);
	}

	public virtual void setAdActive()
	{
		PlayerPrefs.SetInt("local_player_ad_removed", 0);
	}

	public virtual String getVersion()
	{
		return PlayerPrefs.GetString("local_player_version");
	}

	public virtual void setVersion(String ver)
	{
		PlayerPrefs.SetString("local_player_version", ver);
	}

	/// <summary>
	/// Returns true until setFirstEnterace writes 1, which includes the case where the key has
	/// never been set.
	/// </summary>
	public virtual Boolean getFirstEnterace()
	{
		return PlayerPrefs.GetInt("local_player_first_enterancex") == 0;
	}

	public virtual void setFirstEnterace()
	{
		PlayerPrefs.SetInt("local_player_first_enterancex", 1);
	}

	public virtual Boolean getCueUpgradeCorrection()
	{
		return PlayerPrefs.GetInt("local_player_cue_upgrade_correction") == 1;
	}

	public virtual void setCueUpgradeCorrection()
	{
		PlayerPrefs.SetInt("local_player_cue_upgrade_correction", 1);
	}

	/// <summary>
	/// init always ends by storing appVersion, so this empty-version case can only be seen when it
	/// is called before init. It then turns an earlier purchase into the ads-removed flag.
	/// </summary>
	public virtual void handleAdForFirstVersion()
	{
		if ((getVersion() == string.Empty) && getHasAtleastOnePurshaceItem())
		{
			setAdRemoved();
		}
	}

	/// <summary>
	/// Saves every slot, including units that have not changed. Many setters below call this after
	/// their change.
	/// </summary>
	public virtual void save()
	{
		int i;
		for(i=0;i<playerCount;i++ ) {
			players[i].save();
		}
	}

    /// <summary>
    /// A useUserPhoto of 0 picks the game center photo path. Any other value picks the user photo
    /// path.
    /// </summary>
    public virtual String getPhotoPath(int no)
    {
        String result;
        if (players[no].useUserPhoto == 0)
        {
            result = players[no].gameCenterPhotoPath;
        }
        else
        {
            result = players[no].userPhotoPath;
        }
        return result;
    }

    public virtual String getPhotoPathGameCenter(int no)
    {
        return players[no].gameCenterPhotoPath;
    }

	public virtual int getMatchCount(int no)
	{
		return players[no].matchCount;
	}

    public virtual String getPhotoPathUser(int no)
    {
        return players[no].userPhotoPath;
    }

	public virtual int getCount()
	{
		return playerCount;
	}

	public virtual Boolean IsPlayerUnlocked(int no)
	{
		return players[no].isUnlocked;
	}

	public virtual int GetUnlockLevel(int no)
	{
		return players[no].unlockedAtLevel;
	}

	public virtual String getAvatarSpriteName(int no)
	{
		return players[no].playerSprite;
	}

	public virtual void setPlayerName(int no, String name)
	{
		players[no].playerName = name;
	}

	public virtual void setAvatarSpriteName(int no, String name)
	{
		players[no].playerSprite = name;
	}

	public virtual void setInfo(int no, String info)
	{
		players[no].info = info;
	}

	public virtual String getInfo(int no)
	{
		return players[no].info;
	}

	public virtual Single getPrice(int no)
	{
		return players[no].price;
	}

	/// <summary>
	/// Returns the slot of the first exact, case-sensitive name match. With no match it returns 0,
	/// which is also a real slot, so a caller cannot tell the two cases apart.
	/// </summary>
	public virtual int getAvatarIndFromName(String name)
	{
		int result = 0;
		int i;
		for(i=0;i<playerCount;i++ ) {
			if (players[i].playerName == name)
			{
				result = i;
				break;
			}
		}
		return result;
	}

	public virtual String getAvatarName(int no)
	{
		return players[no].playerName;
	}

	public virtual E_GAME_AI_SKILL getSkill(int no)
	{
		return players[no].skill;
	}

	public virtual void setSkill(int no, E_GAME_AI_SKILL sk)
	{
		players[no].skill = sk;
	}

	public virtual void setXp(int no, Single xp)
	{
		players[no].xp = xp;
	}

	public virtual void setLevel(int no, int level)
	{
		players[no].level = level;
	}

	public virtual void setGamePlayed(int no, int cnt)
	{
		players[no].gamePlayed = cnt;
	}

	public virtual void setPotCount(int no, int cnt)
	{
		players[no].totalPot = cnt;
	}

	public virtual void setWinStreak(int no, int val)
	{
		players[no].winStreak = val;
	}

	public virtual void setWinPercent(int no, Single val)
	{
		players[no].winPercent = val;
	}

	/// <summary>
	/// Maps each skill tier to a fixed score, from 500 for JUNIOR to 2500 for MAGNIFICIENT. A tier
	/// missing from this chain gets 0.
	/// </summary>
	public virtual int getSkillPoint(E_GAME_AI_SKILL skill)
	{
		int result;
		if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR)
		{
			result = 500;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR)
		{
			result = 750;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED)
		{
			result = 1000;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_PRO)
		{
			result = 1250;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK)
		{
			result = 1500;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT)
		{
			result = 1750;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE)
		{
			result = 2000;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER)
		{
			result = 2100;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER)
		{
			result = 2300;
		}
		else if (skill == E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT)
		{
			result = 2500;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	/// <summary>
	/// Joins "Player" and the slot number through the Boo runtime, so 3 gives "Player3".
	/// </summary>
	public virtual String getPlayerPrefName(int no)
	{
		return RuntimeServices.op_Addition("Player", no);
	}

	public virtual void setLocalPlayerName(String str)
	{
		localPlayerName = str;
	}

	public virtual String getLocalPlayerName()
	{
		return localPlayerName;
	}

	public virtual Single getXpSoFar(int no)
	{
		return players[no].xpSoFar;
	}

	/// <summary>
	/// Adds to the pending increment rather than replacing it. setRemotePlayerXpIncAbsolute is the
	/// method that replaces.
	/// </summary>
	public virtual void setPlayerXpInc(int no, Single val)
	{
		players[no].xpInc += val;
	}

	public virtual void setLocalPlayerXpInc(Single val)
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].xpInc += val;
	}

	public virtual void setRemotePlayerXpIncAbsolute(Single val)
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].xpInc = val;
	}

	public virtual Single getLastXpInc(int no)
	{
		return players[no].lastXpInc;
	}

	public virtual Single getPlayerXpInc(int no)
	{
		return players[no].xpInc;
	}

	public virtual Single getLocalPlayerXpInc()
	{
		return players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].xpInc;
	}

	public virtual Single getRemotePlayerXpInc()
	{
		return players[(int)E_PLAYER_IND.PLAYER_IND_REMOTE].xpInc;
	}

	public virtual Single getPlayerXp(int no)
	{
		return players[no].xp;
	}

	public virtual Single getLocalPlayerXp()
	{
		return players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].xp;
	}

	/// <summary>
	/// Moves each slot's pending increment into its totals, scaled by multiplier. For example,
	/// xpInc 40 with multiplier 2 adds 80 to both xp and xpSoFar. lastXpInc keeps the unscaled 40
	/// and xpInc goes back to 0. Then every unit is saved.
	/// </summary>
	public virtual void addXpIncToTotalXp(Single multiplier)
	{
		int i;
		for(i=0;i<playerCount;i++ ) {
			players[i].xp += players[i].xpInc * multiplier;
			players[i].xpSoFar += players[i].xpInc * multiplier;
			players[i].lastXpInc = players[i].xpInc;
			players[i].xpInc = 0;
		}
		save();
	}

	/// <summary>
	/// Discards pending increments in memory without saving.
	/// </summary>
	public virtual void resetXpInc()
	{
		int i;
		for(i=0;i<playerCount;i++ ) {
			players[i].xpInc = 0;
		}
	}

	/// <summary>
	/// Accumulates the given performance into the stored one through addTo. It does not replace it.
	/// </summary>
	public virtual void setPerformance(int no, CPerformance perf)
	{
		players[no].performance.addTo(perf);
	}

	public virtual CPerformance getPerformace(int no)
	{
		return players[no].performance;
	}

	public virtual int getLevel(int no)
	{
		return players[no].level;
	}

	public virtual int getCoin(int no)
	{
		return players[no].coin;
	}

	public virtual int getCoinIncFromClub(int no)
	{
		return players[no].coinIncDueToClub;
	}

	public virtual int getCoinIncFromXp(int no)
	{
		return players[no].coinIncDueToXp;
	}

	/// <summary>
	/// Both values are truncated to int. For example, coin 100 with inc 12.7 records coinIncDueToXp
	/// 12 and coin 112, because 112.7 truncates. Nothing is saved here.
	/// </summary>
	public virtual void setCoinIncFromXp(int no, Single inc)
	{
		players[no].coinIncDueToXp = (int)(inc);
		players[no].coin = (int)(players[no].coin+inc);
	}

	public virtual int getOrbitalRunDownloaded(int no)
	{
		return players[no].orbitalRunDownloaded;
	}

	public virtual void setOrbitalRunDownloaded(int no, int val)
	{
		players[no].orbitalRunDownloaded = val;
		save();
	}

	/// <summary>
	/// Returns -1 when no network time has been set, so callers can tell that no elapsed time is
	/// available.
	/// </summary>
	public virtual float getLocalPlayerCoinRunOutElpTime()
	{
		return isNetTimeAvailable ? players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].computeCoinRunOutTimeElp(netTime) : -1;
	}

	/// <summary>
	/// When the main slot drops from 25 or more coins to below 25, the current network time is
	/// saved as the run-out moment, provided one is known. For example, 30 to 20 records it, while
	/// 20 to 10 does not. Every call then sets the coin count and saves all units.
	/// </summary>
	public virtual void setCoin(int no, int val)
	{
		if (((no == (int)E_PLAYER_IND.PLAYER_IND_MAIN) && (players[no].coin >= 25)) && (val < 25))
		{
			players[no].coin = val;
			if (isNetTimeAvailable)
			{
				players[no].saveCoinRunOutTime(netTime);
			}
		}
		players[no].coin = val;
		save();
	}

	/// <summary>
	/// coinIncDueToClub changes only for club gains, so a non-club gain leaves the old value in
	/// place. The total goes through setCoin, so the run-out rule applies, and that call saves as
	/// well.
	/// </summary>
	public virtual void setCoinInc(int no, int val, Boolean is_club)
	{
		if (is_club)
		{
			players[no].coinIncDueToClub = val;
		}
		setCoin(no, players[no].coin+val);
		save();
	}

	public virtual int getCoinGainSoFar(int no)
	{
		return players[no].coinSoFar;
	}

	/// <summary>
	/// Levels above MAX_LEVEL are clamped to it. The result is the cumulative threshold from
	/// getLevelCost, not the cost of a single level.
	/// </summary>
	public virtual Single getXpRequiredForNextLevel(int level)
	{
		Single result;
		if (level >= MAX_LEVEL)
		{
			level = MAX_LEVEL;
		}
		result = getLevelCost(level);
		return result;
	}

	public virtual Single getXpRequiredForNextLevelForPlayer(int no)
	{
		return getXpRequiredForNextLevel((players[no].level+1));
	}

	public virtual int getMaxLevel()
	{
		return MAX_LEVEL;
	}

	/// <summary>
	/// Runs after a set ends. For every slot it scans each level above the current one up to
	/// MAX_LEVEL. It raises the level for each threshold that xpSoFar meets, so a unit can gain
	/// several levels at once. For the local slot, onLevelUpdate is called once for each level
	/// gained. After that, every other slot whose unlock level the local level has reached, and
	/// which is still locked, is unlocked and reported by index to onPlayerUnlock.
	/// </summary>
	public virtual void onSetEnd()
	{
		int i;
		int j;
		if (gameLogic == null)
		{
			gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		}
		for(i=0;i<playerCount;i++ ) {
			for(j = (players[i].level+1); j <= MAX_LEVEL; j++) {
				Single xpToTheLevel = getXpRequiredForNextLevel(j);
				if (players[i].xpSoFar >= xpToTheLevel)
				{
					players[i].level = j;
					if (i == (int)E_PLAYER_IND.PLAYER_IND_MAIN)
					{
						gameLogic.onLevelUpdate(players[i].level);
					}
				}
			}
		}
		for(i=0;i<playerCount;i++ ) {
			if ((players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].level >= players[i].unlockedAtLevel) && ((i != (int)E_PLAYER_IND.PLAYER_IND_MAIN) && (!players[i].isUnlocked)))
			{
				players[i].isUnlocked = true;
				Debug.Log(RuntimeServices.op_Addition("Player is Unlocked: ", players[i].playerName));
				gameLogic.onPlayerUnlock(i);
			}
		}
		save();
	}

	public virtual Single getXpMultip(int no)
	{
		return players[no].xpMutiplier;
	}

	/// <summary>
	/// Measures progress inside the current level: (xpSoFar - threshold(level)) /
	/// (threshold(level+1) - threshold(level)) * 100. With thresholds of 1000 and 1600 and xpSoFar
	/// of 1300, the result is 50. At MAX_LEVEL it returns 100 directly.
	/// </summary>
	public virtual Single getLevelCompletionPercent(int no)
	{
		Single result;
		if (players[no].level == MAX_LEVEL)
		{
			result = 100.0f;
		}
		else
		{
			Single xpForNextLevel = getXpRequiredForNextLevel((players[no].level+1));
			Single xpToTheLevel = getXpRequiredForNextLevel(players[no].level);
			result = (players[no].xpSoFar-xpToTheLevel)/(xpForNextLevel-xpToTheLevel)*100.0f;
		}
		return result;
	}

	public virtual int getNextLevel(int no)
	{
		return (players[no].level != MAX_LEVEL) ? (players[no].level+1) : MAX_LEVEL;
	}

	/// <summary>
	/// Builds nine bands that cover levels 1 to MAX_LEVEL with no gaps (1-6, 7-14 and so on up to
	/// 70-MAX_LEVEL). Each band has its own experience per level. MAX_LEVEL must already be set,
	/// which the constructor does.
	/// </summary>
	public virtual void initLevelParts()
	{
		Single _200XpPerLevel = 200.0f;
		Single _750XpPerLevel = 750.0f;
		Single _1800XpPerLevel = 1800.0f;
		Single _3600XpPerLevel = 3600.0f;
		Single _7500XpPerLevel = 7500.0f;
		Single _15000XpPerLevel = 15000.0f;
		levelPartCount = 9;
		levelParts = new CLevelPart[levelPartCount];
		int i;
		for(i=0;i<levelPartCount;i++ ) {
			levelParts[i] = new CLevelPart();
		}
		levelParts[0].setParam(1, 6, (int)(_200XpPerLevel));
		levelParts[1].setParam(7, 14, (int)(_750XpPerLevel));
		levelParts[2].setParam(15, 24, (int)(_1800XpPerLevel));
		levelParts[3].setParam(25, 34, (int)(_3600XpPerLevel));
		levelParts[4].setParam(35, 44, (int)(_7500XpPerLevel));
		levelParts[5].setParam(45, 50, (int)(_15000XpPerLevel));
		levelParts[6].setParam(51, 59, 100000);
		levelParts[7].setParam(60, 69, 200000);
		levelParts[8].setParam(70, MAX_LEVEL, 500000);
	}

	/// <summary>
	/// Walks the bands in order. For each band where isBigger(level) holds, it adds the band's
	/// getTotalXp. At the band that contains the level, it adds that band's getXpToTheLevel and
	/// stops. The result is therefore a running total over earlier bands plus the part within the
	/// current band.
	/// </summary>
	public virtual Single getLevelCost(int level)
	{
		Single result;
		int i;
		Single cost = 0;
		for(i=0;i<levelPartCount;i++ ) {
			if (levelParts[i].contains(level))
			{
				cost += levelParts[i].getXpToTheLevel(level);
				break;
			}
			if (levelParts[i].isBigger(level))
			{
				cost += levelParts[i].getTotalXp();
			}
		}
		result = cost;
		return result;
	}

	/// <summary>
	/// Logs the cumulative cost of each level from 1 to MAX_LEVEL - 1.
	/// </summary>
	public virtual void printAllLevelCosts()
	{
		int i;
		for(i=1;i<MAX_LEVEL;i++ ) {
			Debug.Log(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Level Cost of ", i), " is: "), getLevelCost(i)));
		}
	}

	public virtual void setPlayerUnlocked(int no)
	{
		players[no].isUnlocked = true;
		save();
	}

	/// <summary>
	/// Counts unlocked AI opponents only. The local and remote human slots are never included.
	/// </summary>
	public virtual int getUnlockedPlayerCount()
	{
		CPlayerUnit cPlayer;
		int cnt = 0;
		int i;
		for(i=0;i<playerCount;i++ ) {
			if ((i == (int)E_PLAYER_IND.PLAYER_IND_MAIN) || (i == (int)E_PLAYER_IND.PLAYER_IND_REMOTE))
			{
				continue;
			}
			cPlayer = getPlayer(i);
			if (cPlayer.isUnlocked)
			{
				++cnt;
			}
		}
		return cnt;
	}

	/// <summary>
	/// Updates wins, streak and match count, then recomputes the win percentage in float. For
	/// example, 3 wins in 4 matches gives 75. The per-game statistic is chosen by the current game
	/// type from the game logic, so a game must be active.
	/// </summary>
	public virtual void setPlayerWon(int id_won)
	{
		CPlayerUnit cPlayer = getPlayer(id_won);
		if (gameLogic == null)
		{
			gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		}
		++cPlayer.winCount;
		++cPlayer.winStreak;
		++cPlayer.matchCount;
		float a = cPlayer.winCount;
		cPlayer.winPercent = 100*a/cPlayer.matchCount;
		int gameType = (int)gameLogic.getGamePly().getGameType();
		cPlayer.gameStat[gameType].setMatchResult(true);
		save();
	}

	/// <summary>
	/// A loss resets the streak to 0. The percentage is recomputed from the unchanged win count, so
	/// 3 wins over 5 matches gives 60.
	/// </summary>
	public virtual void setPlayerLost(int id)
	{
		if (gameLogic == null)
		{
			gameLogic = (ScGameLogicPoolGames)GameObject.Find("MainCamera").GetComponent("ScGameLogicPoolGames");
		}
		CPlayerUnit cPlayer = getPlayer(id);
		cPlayer.winStreak = 0;
		++cPlayer.matchCount;
		cPlayer.winPercent = cPlayer.winCount*100.0f/cPlayer.matchCount;
		int gameType = (int)gameLogic.getGamePly().getGameType();
		cPlayer.gameStat[gameType].setMatchResult(false);
		save();
	}

	/// <summary>
	/// Codes 1 to 4 increase the nice, great, fantastic and impossible counters respectively. Any
	/// other code is ignored. Nothing is saved here, so the counts persist only on a later save.
	/// </summary>
	public virtual void updateShotType(int id, int ShotType)
	{
		CPlayerUnit cPlayer = getPlayer(id);
		if (ShotType == 1)
		{
			++cPlayer.niceShotCount;
		}
		else
		{
			if (ShotType == 2)
			{
				++cPlayer.greatShotCount;
			}
			else
			{
				if (ShotType == 3)
				{
					++cPlayer.fantasticShotCount;
				}
				else
				{
					if (ShotType == 4)
					{
						++cPlayer.impossibleShotCount;
					}
				}
			}
		}
	}

	/// <summary>
	/// Saves whether the set ended, plus the local time formatted as text by DateTime.ToString
	/// using the current culture.
	/// </summary>
	public virtual void setGameSetInfo(bool isSetEnd)
	{
		String time = DateTime.Now.ToString();
		if (isSetEnd)
		{
			PlayerPrefs.SetInt("_isSetEnd", 1);
		}
		else
		{
			PlayerPrefs.SetInt("_isSetEnd", 0);
		}
		PlayerPrefs.SetString("_setEndTime", time);
	}

	public virtual void addPot(int id, int potInc)
	{
		CPlayerUnit cPlayer = getPlayer(id);
		cPlayer.totalPot = cPlayer.totalPot+potInc;
		save();
	}

	/// <summary>
	/// Only the main slot has free coin sessions. Every other slot reports 0.
	/// </summary>
	public virtual int getFreeCoinSessionCount(int id)
	{
		return (id == (int)E_PLAYER_IND.PLAYER_IND_MAIN) ? players[id].freeCoinSessionCount : 0;
	}

	/// <summary>
	/// Refills the main slot to its maximum and saves it. Any other slot is left unchanged and the
	/// method returns false.
	/// </summary>
	public virtual Boolean resetFreeCoinSessionCount(int id)
	{
		Boolean result;
		if (id == (int)E_PLAYER_IND.PLAYER_IND_MAIN)
		{
			players[id].freeCoinSessionCount = players[id].freeCoinSessionCountMax;
			players[id].save();
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Decrements and clamps at 0 for the main slot. It still returns true when the count was
	/// already 0, so the return value says which slot was used, not whether a session was left.
	/// </summary>
	public virtual Boolean consumeFreeCoinSessionCount(int id)
	{
		Boolean result;
		if (id == (int)E_PLAYER_IND.PLAYER_IND_MAIN)
		{
			--players[id].freeCoinSessionCount;
			if (players[id].freeCoinSessionCount < 0)
			{
				players[id].freeCoinSessionCount = 0;
			}
			players[id].save();
			result = true;
		}
		else
		{
			result = false;
		}
		return result;
	}

	public virtual Boolean getAppRated()
	{
		return (players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isAppRated == 0)?false:true;
	}

	public virtual void setTutorialWatched()
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isTutorialWatched = 1;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
	}

	/// <summary>
	/// ToBool treats any nonzero stored value as watched.
	/// </summary>
	public virtual Boolean getTutorialWatched()
	{
		return (!RuntimeServices.ToBool(players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isTutorialWatched))?false:true;
	}

	public virtual void setAppRated()
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isAppRated = 1;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
	}

	public virtual void resetAppRated()
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isAppRated = 0;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
	}

	public virtual int getCoinForReview()
	{
		return 0;
	}

	public virtual int getCoinForVideoWatch()
	{
		return 25;
	}

	/// <summary>
	/// Never prompts once the app is rated. The first prompt comes at 2 or more matches, while
	/// lastRateAppAsk is still 0. After that a prompt needs 5 more matches than the last one, so a
	/// prompt at match 2 allows the next at 7. The match count is recorded only when a prompt is
	/// shown.
	/// </summary>
	public virtual Boolean askAppRate()
	{
		Boolean result;
		Boolean isShown = false;
		if (players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].isAppRated != 0)
		{
			result = false;
		}
		else
		{
			int prevGameCnt = players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].lastRateAppAsk;
			int curGameCnt = players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].matchCount;
			if (prevGameCnt == 0)
			{
				if (curGameCnt >= 2)
				{
					isShown = true;
				}
			}
			else
			{
				if (curGameCnt >= (prevGameCnt+5))
				{
					isShown = true;
				}
			}
			if (isShown)
			{
				players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].lastRateAppAsk = curGameCnt;
				players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
			}
			result = isShown;
		}
		return result;
	}

	/// <summary>
	/// Records the current match count as the last prompt, which pushes the next one 5 matches
	/// away. If the count is still 0, the first-prompt rule of 2 matches still applies.
	/// </summary>
	public virtual void delayAskReview()
	{
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].lastRateAppAsk = players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].matchCount;
		players[(int)E_PLAYER_IND.PLAYER_IND_MAIN].save();
	}
}
