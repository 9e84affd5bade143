/*
 * Holds one player's profile, match settings and progress, and stores them in Unity PlayerPrefs
 * under keys that start with playerName. The constructor fills defaults and seven CGameStat
 * records. load() replaces those values with stored ones and save() writes them back, and both
 * finish with the per-game-type stats. setUnlocked and setCurrentCueName save at once, while the
 * photo setters write only their own key and only for certain player indices. saveCoinRunOutTime
 * stores the coin run-out time on its own, and computeCoinRunOutTimeElp reads it back to measure
 * seconds since coin fell below 25.
 */
using UnityEngine;

[System.Serializable]
public class CPlayerUnit 
{
    public int playerInd;
    public string playerName;
    public string playerSprite; //name of the sprite
    public bool isUnlocked;
    public E_GAME_AI_SKILL skill;
	public int unlockedAtLevel;
	public float price;
	public int unlockPrice;// unlock price;
	public string info;
    public float xp;
    public float xpSoFar;
    public float xpInc;
    public CPerformance performance;
    public int level;
    public int coin;
    public int coinSoFar;
    public float coinPerXp;
    public float xpMutiplier;
    public float lastXpInc;
	public int coinIncDueToXp;
	public int coinIncDueToClub;
    public int gamePlayed;
    public int winStreak;
    public float winPercent;
    public int winCount;
    public int matchCount;
    public int totalPot;
    public string networkID;
    public string coinRunOutTime;
    public int unlocekdKey;
    public int freeCoinSessionCount;
    public string gameCenterPhotoPath;
    public string userPhotoPath;
    public int useUserPhoto;
    public int isAppRated;
    public int lastRateAppAsk;
    public object isTutorialWatched;
    public int niceShotCount;
    public int greatShotCount;
    public int fantasticShotCount;
    public int impossibleShotCount;
    public int freeCoinSessionCountMax;
    public int freeApp1Clicked;
    public int orbitalRunDownloaded;
    public CGameStat[] gameStat;
    
    public string cueUsing;

    public int matchFee;
    public bool matchGuidelines;
    public E_SHOT_DURATION matchShotDuration;

    //-----------constructor for normal player----------
    public CPlayerUnit()
    {
        // This value is written to the "_isUnlocked" key when the unit is unlocked. load() counts
        // the unit as unlocked only when the stored int equals this exact number, so a stored 1 or
        // any other value reads as locked.
        unlocekdKey = 345678;
        cueUsing = "classic";
        int i =0;
        isUnlocked = false;
		// The setMatchParams call below overwrites this with 0, so the -1 only stands until then.
		unlockedAtLevel = -1;
		info = string.Empty;
        xp = 200;
        // xpSoFar and coinSoFar start equal to the starting xp of 200 and coin of 500.
        xpSoFar = xp;
        xpInc = 0;
        performance = new CPerformance();
        level = 1;
        coin = 500;
        coinSoFar = coin;
        coinPerXp = 1;
        xpMutiplier = 1.0f;
        lastXpInc = 0;
        coinIncDueToXp = 0;
		coinIncDueToClub = 0;
        networkID = string.Empty;
        // "0" is the sentinel for no recorded run-out time, and computeCoinRunOutTimeElp checks
        // for it.
        coinRunOutTime = "0";        
        freeCoinSessionCountMax = 1000000;
        orbitalRunDownloaded = 0;
        winCount = 0;
        winPercent = 0;
        winStreak = 0;
        freeCoinSessionCount= freeCoinSessionCountMax;
        userPhotoPath = string.Empty;
        gameCenterPhotoPath = string.Empty;
        useUserPhoto = 0;
        isAppRated = 0;
        lastRateAppAsk = 0;
        isTutorialWatched = 0;
        niceShotCount = 0;
        greatShotCount = 0;
        fantasticShotCount = 0;
        impossibleShotCount = 0;
        freeApp1Clicked = 0;
        // Sets the default match settings: fee 25, unlock price 0, xp multiplier 1.0, unlock level
        // 0, infinite shot duration, guidelines on and junior skill. It runs after the assignments
        // above, so it replaces the earlier unlockedAtLevel and xpMutiplier values.
        setMatchParams(25, 0, 1.0f, 0, E_SHOT_DURATION.SHOT_DURATION_INFINITE, true, E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR);

        //----init game types-------
        gameStat = new CGameStat[7];
        // Creates one stat record per game type, indices 0 to 6. saveGameTypeStat and
        // loadGameTypeStat loop to the same hard-coded 7, so a change to the count must be made in
        // all three places.
        for( i = 0; i < 7; i++ )
        gameStat[i] = new CGameStat();
    }
    //----------------------------------------------
	
	
	//-----------------------
	public virtual  string getCurrentCueName()
    {
        return cueUsing;
	}
	
	//-----------------------
	public virtual  E_GAME_AI_SKILL getSkill()
    {
        return skill;
	}
	
	//-----------------------
	public virtual  void setMatchParams( int fee , int price, float xpMultip,
        int unlockLevel, E_SHOT_DURATION shotDuration , bool guildeLines, E_GAME_AI_SKILL skillIn )
    {
        // Only stores the values and writes nothing to PlayerPrefs; price goes to unlockPrice and
        // unlockLevel goes to unlockedAtLevel.
        matchFee = fee;
        matchGuidelines = guildeLines;
        matchShotDuration = shotDuration;
        skill = skillIn;
        unlockPrice = price;
        xpMutiplier = xpMultip;
        unlockedAtLevel = unlockLevel;
	}
	
	//-----------------------
	public virtual  int getCoin()
    {
        return coin;
	}
	
	//-----------------------
	public virtual  string getName()
    {
        return playerName;
	}
	
	//------------------------
	public virtual  int getUnlockPrice()
    {
        return unlockPrice;
	}
	
	//-------------------------
	public virtual  int getUnlockLevel()
    {
        return unlockedAtLevel;
	}
	
	//-------------------------
	public virtual  void setUnlocked(bool val)
    {
        // Setting the flag triggers a full save(), which rewrites every stored field of this unit,
        // not just the unlock key.
        isUnlocked = val;
        save();
	}
	
	//-------------------------
	public virtual  string getSkillText()
    {
        // Maps each skill tier to a text key; any enum value not listed returns null, so callers
        // must handle that.
        switch (skill)
        {
            case E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR:
                return "key_cue_level_beginner";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR:
                return "key_cue_level_ameteur";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED:
                return "key_cue_level_skilled";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_PRO:
                return "key_cue_level_pro";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK:
                return "key_cue_level_shark";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT:
                return "key_cue_level_expert";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE:
                return "key_cue_level_elite";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER:
                return "key_cue_level_master";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER:
                return "key_cue_level_grand_master";
            case E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT:
                return "key_cue_level_magnificent";
            default:
                return null;
        }
	}
	
	
	//-------------------------
	public virtual  int getMatchEntranceFree()
    {
        return matchFee;
	}
	//--------------------------
	public virtual  bool getMatchGuidelines()
    {
        return matchGuidelines;
	}
	//--------------------------
	public virtual  E_SHOT_DURATION getMatchShotDuration()
    {
        return matchShotDuration;
	}
	
	//--------------------------
	public virtual  void setCurrentCueName(string name)
    {
        cueUsing = name;
        // As in setUnlocked, persisting the cue name goes through the full save().
        save();

	}
	
	//----------------------------
	public virtual  int getPlayerStrenth()
    {
        // Ranks skill tiers from 1 for junior up to 10 for magnificent; an unlisted value gives 0.
        switch (skill)
        {
            case E_GAME_AI_SKILL.GAME_AI_SKILL_JUNIOR:
                return 1;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_AMETEUR:
                return 2;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_SKILLED:
                return 3;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_PRO:
                return 4;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_SHARK:
                return 5;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_EXPERT:
                return 6;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_ELITE:
                return 7;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_MASTER:
                return 8;

            case E_GAME_AI_SKILL.GAME_AI_SKILL_GRAND_MASTER:
                return 9;
            case E_GAME_AI_SKILL.GAME_AI_SKILL_MAGNIFICIENT:
                return 10;
            default:
                return 0;
        }
	}

    public virtual void print()
    {
        Debug.Log("Player Name: " + playerName + " isUnlocked: " + isUnlocked + " unlocked at level: "
        + unlockedAtLevel);
    }
	
	//save- load functions is here-------
	
	//check if this player unit saved before
	public virtual  bool isSaved()
    {
        // save() writes 1 to this key and GetInt returns 0 for a missing key, so a name never
        // saved reads as false. Because the key is built from playerName, units that share a name
        // share this flag.
        return PlayerPrefs.GetInt(playerName + "_isSaved") == 0 ? false : true;
	}

	//called only when user change profile
    public virtual void setUserPhoto(string path)
    {
        userPhotoPath = path;
        // Only the main player's path is written to PlayerPrefs; other units keep the path in
        // memory only.
        if (playerInd == (int)E_PLAYER_IND.PLAYER_IND_MAIN)
            PlayerPrefs.SetString(playerName + "_userPhotoPath", userPhotoPath);
    }
    //called only when user change profile
    public virtual void setGameCenterPhoto(string path)
    {
        gameCenterPhotoPath = path;
        // The path is written for the main and remote players; other indices keep it in memory
        // only.
        if (playerInd == (int)E_PLAYER_IND.PLAYER_IND_MAIN || playerInd == (int)E_PLAYER_IND.PLAYER_IND_REMOTE)
            PlayerPrefs.SetString(playerName + "_gameCenterPhotoPath", gameCenterPhotoPath);
    }

    public virtual void setUseUserPhoto(int en)
    {
        useUserPhoto = en;
        // As with setUserPhoto, only the main player stores this value.
        if ((playerInd == (int)E_PLAYER_IND.PLAYER_IND_MAIN))
            PlayerPrefs.SetInt(playerName + "_useUserPhoto", useUserPhoto);
    }

    public virtual bool getUseUserPhoto()
    {
        // Any nonzero value counts as true.
        return useUserPhoto == 0 ? false : true;
    }

    public virtual  void saveGameTypeStat()
    {
        // The prefix has no separator, so a player named "Bob" stores game type 3 under keys like
        // "BobgameType3_winCount".
        for( int i = 0 ; i < 7 ; i++ )
        gameStat[i].save(playerName+"gameType"+i);
    }
	public virtual  void loadGameTypeStat()
    {
        for( int i = 0 ; i < 7 ; i++ )
        gameStat[i].load(playerName+"gameType"+i);
    }
	
	
	//save all player state here-----------
	public virtual  void save()
    {
        // Marks the unit as saved for isSaved before writing the rest.
        PlayerPrefs.SetInt(playerName + "_isSaved",  1);
        // Stores unlocekdKey rather than 1, to match the equality check in load().
        if (isUnlocked == true)
        PlayerPrefs.SetInt(playerName + "_isUnlocked", unlocekdKey);
        else
        PlayerPrefs.SetInt(playerName + "_isUnlocked", 0);

        PlayerPrefs.SetInt(playerName + "_level", level);
        PlayerPrefs.SetInt(playerName + "_coin", coin);
        PlayerPrefs.SetInt(playerName + "_coinSoFar", coinSoFar);
        PlayerPrefs.SetFloat(playerName + "_xp", xp);
        PlayerPrefs.SetFloat(playerName + "_xpSoFar", xpSoFar);
        PlayerPrefs.SetInt(playerName + "_winCount", winCount);
        PlayerPrefs.SetInt(playerName + "_winStreak", winStreak);
        PlayerPrefs.SetFloat(playerName + "_winPercent", winPercent);
		PlayerPrefs.SetInt(playerName + "_matchCount", matchCount);
        // These two keys have no underscore after playerName. load() reads the same spellings, so
        // both sides must change together or stored values stop being found.
        PlayerPrefs.SetInt(playerName + "totalPot", totalPot);
        PlayerPrefs.SetInt(playerName + "freeCoinSessionCount", freeCoinSessionCount);
        // save() writes both photo paths and useUserPhoto for every player index, unlike the
        // single-field setters, which filter on playerInd.
        PlayerPrefs.SetString(playerName + "_userPhotoPath", userPhotoPath);
        PlayerPrefs.SetString(playerName + "_gameCenterPhotoPath", gameCenterPhotoPath);
        PlayerPrefs.SetInt(playerName + "_useUserPhoto", useUserPhoto);
        PlayerPrefs.SetInt(playerName + "_isAppRated", isAppRated);
        PlayerPrefs.SetInt(playerName + "_isTutorialWatched", (int)isTutorialWatched);
        PlayerPrefs.SetInt(playerName + "_lastRateAppAsk", lastRateAppAsk);
        PlayerPrefs.SetInt(playerName + "_niceShotCount", niceShotCount);
        PlayerPrefs.SetInt(playerName + "_greatShotCount", greatShotCount);
        PlayerPrefs.SetInt(playerName + "_fantasticShotCount", fantasticShotCount);
        PlayerPrefs.SetInt(playerName + "_impossibleShotCount", impossibleShotCount);
        PlayerPrefs.SetInt(playerName + "_freeApp1Clicked", freeApp1Clicked);
        PlayerPrefs.SetInt(playerName + "_orbitalRunDownloaded", orbitalRunDownloaded);
        // save() does not write coinRunOutTime; only saveCoinRunOutTime stores it.
        PlayerPrefs.SetString(playerName + "_cueUsing", cueUsing);


        // Game-type stats are saved last, after the player-level keys.
        saveGameTypeStat();
    }
	
	//---------cehck if unlocked--------------------------
	public virtual  bool getUnlocked()
    {
        return isUnlocked;
    }
	
	//load all player state here------
	public virtual  void load()
    {
        // Any stored value other than unlocekdKey, including the 0 from a missing key, leaves the
        // unit locked.
        if (PlayerPrefs.GetInt(playerName + "_isUnlocked") == unlocekdKey)
            isUnlocked = true;
        else
            isUnlocked = false;

        // Missing keys read as 0 or as empty strings rather than the constructor defaults, so
        // loading a name that was never saved gives level 0 and coin 0; isSaved tells the two
        // cases apart.
        level = PlayerPrefs.GetInt(playerName + "_level");
        coin = PlayerPrefs.GetInt(playerName + "_coin");
        coinSoFar = PlayerPrefs.GetInt(playerName + "_coinSoFar");
        xp = PlayerPrefs.GetFloat(playerName + "_xp");
        xpSoFar = PlayerPrefs.GetFloat(playerName + "_xpSoFar");
		
		// An unsaved key yields the "0" sentinel, as for a new player: no run-out time was saved.
		coinRunOutTime = PlayerPrefs.GetString(playerName + "_coinRunOutTime", "0");
		
        winCount = PlayerPrefs.GetInt(playerName + "_winCount");
        winStreak = PlayerPrefs.GetInt(playerName + "_winStreak");
        winPercent = PlayerPrefs.GetFloat(playerName + "_winPercent");
		matchCount = PlayerPrefs.GetInt(playerName + "_matchCount");
        totalPot = PlayerPrefs.GetInt(playerName + "totalPot");

        freeCoinSessionCount = PlayerPrefs.GetInt(playerName + "freeCoinSessionCount");
        userPhotoPath = PlayerPrefs.GetString(playerName + "_userPhotoPath");
        gameCenterPhotoPath = PlayerPrefs.GetString(playerName + "_gameCenterPhotoPath");

        useUserPhoto = PlayerPrefs.GetInt(playerName + "_useUserPhoto");
        isAppRated = PlayerPrefs.GetInt(playerName + "_isAppRated");
        isTutorialWatched = PlayerPrefs.GetInt(playerName + "_isTutorialWatched");
        lastRateAppAsk = PlayerPrefs.GetInt(playerName + "_lastRateAppAsk");
        niceShotCount = PlayerPrefs.GetInt(playerName + "_niceShotCount");
        greatShotCount = PlayerPrefs.GetInt(playerName + "_greatShotCount");
        fantasticShotCount = PlayerPrefs.GetInt(playerName + "_fantasticShotCount");
        impossibleShotCount = PlayerPrefs.GetInt(playerName + "_impossibleShotCount");
        freeApp1Clicked = PlayerPrefs.GetInt(playerName + "_freeApp1Clicked");
        orbitalRunDownloaded = PlayerPrefs.GetInt(playerName + "_orbitalRunDownloaded");
        cueUsing = PlayerPrefs.GetString(playerName + "_cueUsing");

        // An empty stored cue name, as from a missing key, falls back to the same "classic"
        // default the constructor uses.
        if (cueUsing == string.Empty)
            cueUsing = "classic";

        // Loads the seven game-type records with the same prefixes saveCoinRunOutTime does not
        // touch and saveGameTypeStat writes.
        loadGameTypeStat();
    }
	
	
	//------------------------
	public virtual  int getMatchEntranceFee()
    {
        return matchFee;
    }
	
	//--------------------------
	//saves time only when player coin count goes belown 25
    public virtual  void saveCoinRunOutTime(System.DateTime date)
    {
        // Below 25 coins the current local time is recorded as the string from
        // DateTime.Now.ToString(). At 25 or more the sentinel "0" is stored instead, which clears
        // any earlier time.
        if (coin < 25)
        {
			string time = System.DateTime.Now.ToString();
			coinRunOutTime = time;
			
            PlayerPrefs.SetString(playerName + "_coinRunOutTime", coinRunOutTime);
			
			Debug.Log("Coin: "+ coin + "System.DateTime.Now.ToUniversalTime().ToString() "+coinRunOutTime);
        }
		else
        {
			coinRunOutTime = "0";
			
            PlayerPrefs.SetString(playerName + "_coinRunOutTime", coinRunOutTime);
			
			Debug.Log("Coin: "+ coin + "System.DateTime.Now.ToUniversalTime().ToString() "+coinRunOutTime);
		}
    }
	
	
	//compute time elappsed since coin count went below 25
    //-1 means coin >= 25 or no run out time saved
	//otherwise seconds elapsed since the saved run out time
    public virtual  float computeCoinRunOutTimeElp(System.DateTime dt)
    {
        // Uses the same 25-coin threshold as saveCoinRunOutTime.
        if (coin >= 25)
            return -1f;

        // The "0" sentinel means no run-out time is recorded.
        if (coinRunOutTime == "0")
            return -1;

        // Parses the string written by saveCoinRunOutTime back into a DateTime. For example, a
        // saved time of 10:00:00 and a current time of 10:05:30.7 give 330, since the cast to int
        // drops the fraction.
        System.DateTime nw = System.DateTime.Parse(coinRunOutTime);
		
        int tp = (int)(System.DateTime.Now - nw).TotalSeconds;
        return tp;
    }
}
