/*
 * Keeps a fixed catalog of 25 cues and persists each cue's unlock flag and power, spin and
 * guideline levels in PlayerPrefs, under keys prefixed with the cue's name. CCueStore builds the
 * array, init assigns names, prices and starting stats, and load and save then walk every cue.
 * init must run before load, because load builds its keys from the name and unboxes the upgradable
 * flag that init sets. CCue also turns its levels into gameplay multipliers, rank label keys and
 * coin costs.
 */
using System;
using UnityEngine;


[Serializable]
public class CCueStore
{
    /// <summary>
    /// Sized from max_cue_count at construction; load, save and getCue all loop up to that field.
    /// </summary>
    private CCue[] cues;

    public int max_cue_count = 25;
    
    public CCueStore()
    {
        max_cue_count = 25;
        int i;
        cues = new CCue[ max_cue_count ];
        // Every slot is filled, so the later loops never meet a null entry.
        for( i = 0; i < max_cue_count; i++ )
            cues[i] = new CCue();
            
    }

	public virtual void load() {
        int i;
        for( i = 0; i < max_cue_count; i++ )
            cues[i].load();
	}
    
    public virtual void save() {
        int i;
        for( i = 0; i < max_cue_count; i++ )
            cues[i].save();
    }

    public virtual CCue[] getCues() {
        return cues;
    }

    /// <summary>
    /// The name also serves as the PlayerPrefs key prefix and the lookup key for getCue.
    /// </summary>
    public virtual void initCue( CCue cue, string name, string long_name, int price, bool unlocked , int power, int spin, int guildeline, bool isUpgradable ) {
        cue.setName( name);
        cue.setUnlocked(unlocked);
        cue.setPower(power);
        cue.setSpin(spin);
        cue.setGuideLine( guildeline );
        cue.setPrice( price );
        cue.setLongName( long_name );
		cue.setUpgradable( isUpgradable );
    }
    
    /// <summary>
    /// Fills slots in order. The 25 calls match max_cue_count, so adding an entry without raising
    /// it throws IndexOutOfRangeException. Only classic starts unlocked and free; the other prices
    /// rise to 50000 and stats to 9.
    /// </summary>
    public virtual void init() {
		
        int counter = 0;
        initCue( cues[counter++], "classic", "key_cue_classic", 0, true, 1, 1, 1 , true);
        initCue( cues[counter++], "rainbow", "key_cue_rainbow", 250, false, 2, 1, 1 , true);
        initCue( cues[counter++], "gladiator", "key_cue_gladiator", 500, false, 2, 1, 2 , true);
        initCue( cues[counter++], "dragon", "key_cue_dragon", 750, false, 2, 2, 2 , true);
        initCue( cues[counter++], "space", "key_cue_space", 1000, false, 3, 1, 2 , true);
        initCue( cues[counter++], "redbar", "key_cue_red_bar", 1500, false, 3, 2, 3 , true);
        initCue( cues[counter++], "rainforest", "key_cue_rainforest", 2000, false, 3, 3, 3 , true);
        initCue( cues[counter++], "fire", "key_cue_fire", 2500, false, 4, 2, 3 , true);
        initCue( cues[counter++], "electric", "key_cue_electric", 3000, false, 4, 3, 3 , true);
        initCue( cues[counter++], "science", "key_cue_science", 3500, false, 4, 4, 4 , true);
        initCue( cues[counter++], "night_club", "key_night_club", 4500, false, 5, 4, 3 , true);
        initCue( cues[counter++], "tiger", "key_cue_tiger", 5000, false, 5, 4, 3 , true);
        initCue( cues[counter++], "snow", "key_cue_snow", 6000, false, 5, 3, 4 , true);
        initCue( cues[counter++], "roman", "key_cue_roman", 7000, false, 5, 3, 5 , true);
        initCue( cues[counter++], "power", "key_cue_power", 8000, false, 6, 3, 3 , true);
        initCue( cues[counter++], "polka", "key_cue_polka", 9000, false, 6, 4, 4 , true);
        initCue( cues[counter++], "persian", "key_cue_persian", 10000, false, 7, 5, 6 , true);
        initCue( cues[counter++], "blackjack", "key_cue_black_jack", 15000, false, 7, 7, 6 , true);
        initCue( cues[counter++], "beauty", "key_cue_beautybar", 20000, false, 8, 7, 6 , true);
        initCue( cues[counter++], "vikings", "key_cue_vikings", 25000, false, 8, 7, 8 , true);
        initCue( cues[counter++], "pagan", "key_cue_pagan", 30000, false, 8, 8, 8 , true);
        initCue( cues[counter++], "ottoman", "key_cue_ottoman", 35000, false, 9, 7, 7 , true);
        initCue( cues[counter++], "revolution", "key_cue_revolution", 40000, false, 9, 8, 7 , true);
        initCue( cues[counter++], "evolution", "key_cue_evolution", 45000, false, 9, 8, 8 , true);
        initCue( cues[counter++], "snake", "key_cue_snake", 50000, false, 9, 9, 9 , true);        
    }
    
    /// <summary>
    /// Linear scan by name that returns the first match, or null when no cue has that name.
    /// </summary>
    public virtual CCue getCue(  string name ) {
        int i;
        for( i = 0; i < max_cue_count; i++ ) {
            if( cues[i].getName() == name ) {
                return cues[i];
            }
        }
        return null;
    }    
}

[Serializable]
public class CCue
{
    public bool is_unlocked;
    private string model_name;
    private string long_name;
    
    private int power;
    private int spin;
    private int guideLine;
    /// <summary>
    /// Level cap used as the divisor in every progress and Lerp calculation.
    /// </summary>
    public int maxUpgradeLevel = 10;
    public int price;
    /// <summary>
    /// Held as an object but read with a bool cast in getUpgradable, so setUpgradable must run
    /// before that call.
    /// </summary>
    public object isUpgradable; 

    public CCue()
    {
        maxUpgradeLevel = 10;
        power = 0;
        spin = 0;
        guideLine = 0;
    }

	public virtual int getMaxLevel() {
		return maxUpgradeLevel;
	}

	/// <summary>
	/// Cost table for levels 1–10 (level 4 costs 600, for example); any other level gives -1.
	/// </summary>
	public virtual int getUpgradeCost( int level ) {
		int value;

        switch( level ) 
        {
            case 1: value = 100; break;
            case 2: value = 100; break;
            case 3: value = 300; break;
            case 4: value = 600; break;
            case 5: value = 1000; break;
            case 6: value = 2000; break;
            case 7: value = 3000; break;
            case 8: value = 6000; break;
            case 9: value = 10000; break;
            case 10: value = 15000; break;
            default: 
            	value = -1; 
            	break;
        }
        return value;
	}

    public virtual void setUnlocked( bool val ) {
        is_unlocked = val;
    }
    
    public virtual bool getUnlocked(  ) {
        return is_unlocked;
    }
        
    public virtual string getName(  ) {
        return model_name;
    }
    
    public virtual void setName( string str )
    {
        model_name = str;
    }

    public virtual string getLongName(  ) {
        return long_name;
    }
    
    public virtual void setLongName( string str )
    {
        long_name = str;
    }


    public virtual int getPrice(  ) {
        return price;
    }
    
    public virtual void setPrice( int val )
    {
        price = val;
    }    

	public virtual bool getUpgradable() {
		return (bool) isUpgradable;
	}

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a cue never marked reports true;
	/// setPowerUpgradable stores 1, after which this returns false.
	/// </summary>
	public virtual bool getPowerUpgradable() {
		int val = PlayerPrefs.GetInt(model_name+"power_upgraded");
		return  val == 0 ? true : false;
	}

	public virtual bool getSpinUpgradable() {
		int val = PlayerPrefs.GetInt(model_name+"spin_upgraded");
		return val == 0 ? true : false;
	}

	public virtual bool getGuidelineUpgradable() {
		int val = PlayerPrefs.GetInt(model_name+"guideline_upgraded");
		return val == 0 ? true : false;
	}

	/// <summary>
	/// True while at least one of the three stored flags is still unset.
	/// </summary>
	public virtual bool hasUnupgradedUpgradableItem() {
		return getPowerUpgradable() || getSpinUpgradable() || getGuidelineUpgradable();
	}

	public virtual void setPowerUpgradable(){
		PlayerPrefs.SetInt(model_name+"power_upgraded", 1);
	}
	
	public virtual void setSpinUpgradable(){
		PlayerPrefs.SetInt(model_name+"spin_upgraded", 1);
	}
	
	public virtual void setGuidelineUpgradable(){
		PlayerPrefs.SetInt(model_name+"guideline_upgraded", 1);
	}

	public virtual void setPower( int val ) {
		power = val;
	}
	
	public virtual void setSpin( int val ) {
		spin = val;
	}
	
	public virtual void setGuideLine( int val ) {
		guideLine = val;
	}

	public virtual void setUpgradable( bool val ) {
		isUpgradable = val;
	}

	/// <summary>
	/// The level as a fraction of the cap; power 4 gives 0.4.
	/// </summary>
	public virtual float getPowerProgress() { 
		float max = (float)maxUpgradeLevel;
		return ((float) power)/max;
	}

	public virtual int getPower() {
		return power;
	}

	public virtual int getSpin() {
		return spin;
	}
	
	public virtual int getGuideLine() {
		return guideLine;
	}

	/// <summary>
	/// Mathf.Lerp clamps its fraction to 0–1, so power 5 gives 0.75 + 0.45 × 0.5 = 0.975, and
	/// levels above 10 stay at 1.2.
	/// </summary>
	public virtual float getEffectedPowerForPool() {
		float max = (float)maxUpgradeLevel;
		return Mathf.Lerp(0.75f, 1.2f, ((float)power)/max );
	}

	/// <summary>
	/// Uses the same mapping over the carom range: power 0 gives 0.85 and power 10 gives 1.30.
	/// </summary>
	public virtual float getEffectedPowerForCarom() {
		float max = (float)maxUpgradeLevel;
		return Mathf.Lerp(0.85f, 1.30f, ((float)power)/max );
	}

	/// <summary>
	/// Spin uses the same clamped mapping; spin 5 gives 0.5 + 0.75 × 0.5 = 0.875 for pool.
	/// </summary>
	public virtual float getEffectedSpinForPool() {
		float max = (float)maxUpgradeLevel;
		return Mathf.Lerp(0.50f, 1.25f, ((float)spin)/max );
	}

	public virtual float getEffectedSpinForCarom() {
		float max = (float)maxUpgradeLevel;
		return Mathf.Lerp(0.60f, 1.25f, ((float)spin)/max );
	}

	/// <summary>
	/// Guideline 10 or above gives 2, which is double its 0.75-to-2 span's midpoint start;
	/// guideline 0 gives 0.75.
	/// </summary>
	public virtual float getEffectedGuideLine() {
		float max = (float)maxUpgradeLevel;
		return Mathf.Lerp(0.75f, 2f, ((float)guideLine)/max );
	}

	/// <summary>
	/// Sum of the three levels; getCueProgressString measures this sum against 3 × maxUpgradeLevel.
	/// </summary>
	public virtual int getLevel() {
		return guideLine + power + spin;
	}

	/// <summary>
	/// Adds next to the level sum, converts it to a truncated percentage of 30, caps it at 100 and
	/// picks a label key by band. For example, a sum of 12 with next = 3 gives 15/30 = 50 percent,
	/// which falls in the expert band.
	/// </summary>
	public virtual string getCueProgressString( int next ) {
		int ans = 0;
		float max = 3f * (float)maxUpgradeLevel;
		ans = guideLine + power + spin + next;

		int per = (int) ( (float)ans /(float)max * 100);
		if( per > 100 ) per = 100;
		if( per < 6 ) return "key_cue_level_beginner";
		if( per >= 6 && per < 9 ) return "key_cue_level_ameteur";
		if( per >= 9 && per < 15 ) return "key_cue_level_skilled";
		if( per >= 15 && per < 25 ) return "key_cue_level_semi_pro";
		if( per >= 25 && per < 35 ) return "key_cue_level_pro";
		if( per >= 35 && per < 50 ) return "key_cue_level_shark";
		if( per >= 50 && per < 60 ) return "key_cue_level_expert";
		if( per >= 60 && per < 70 ) return "key_cue_level_elite";
		if( per >= 70 && per < 80 ) return "key_cue_level_magician";
		if( per >= 80 && per < 90 ) return "key_cue_level_master";
		if( per >= 90 && per <= 100 ) return "key_cue_level_grand_master";
		return null;
	}

    /// <summary>
    /// Writes the _is_saved marker, which load checks to decide whether the current state must be
    /// persisted first.
    /// </summary>
    public virtual void save() {
        int save = is_unlocked?1:0;
        PlayerPrefs.SetInt(model_name+"is_unlocked", save);
        PlayerPrefs.SetInt(model_name+"power_level", power);
        PlayerPrefs.SetInt(model_name+"spin_level", spin);
        PlayerPrefs.SetInt(model_name+"guideline_level", guideLine);
        PlayerPrefs.SetInt(model_name+"_is_saved", 1);
    }
	
	/// <summary>
	/// On first run, detected by a zero _is_saved marker, it persists the in-memory state set by
	/// init; for classic, zero stored levels are raised to 1 first. Afterwards the unlock flag
	/// always comes from PlayerPrefs, and the levels do too when the cue is upgradable; otherwise
	/// they keep their in-memory values.
	/// </summary>
	public virtual void load() {
		int result;
		if( PlayerPrefs.GetInt(model_name+"_is_saved") == 0 ) {
			if( model_name == "classic" ) {
				power = PlayerPrefs.GetInt(model_name+"power_level");		
                if( power == 0 ) power = 1;
				spin = PlayerPrefs.GetInt(model_name+"spin_level");
                if( spin == 0 ) spin = 1;
				guideLine = PlayerPrefs.GetInt(model_name+"guideline_level");
                if( guideLine == 0 ) guideLine = 1;
			}
            save();
		} 

        result = PlayerPrefs.GetInt(model_name+"is_unlocked");

		if( result == 1 ) is_unlocked = true;
		else is_unlocked = false;

		
		if( getUpgradable() ) {
            power = PlayerPrefs.GetInt(model_name+"power_level");		
    		spin = PlayerPrefs.GetInt(model_name+"spin_level");		
			guideLine = PlayerPrefs.GetInt(model_name+"guideline_level");		
		}
	}

	/// <summary>
	/// Coin amounts for levels 1–5; any other level returns 0.
	/// </summary>
	public virtual int getCoinForPowerLevel(  int level ) {
        switch( level ) 
        {
            case 1: return 500; 
            case 2: return 1000; 
            case 3: return 5000; 
            case 4: return 10000;
            case 5: return 20000
            		;
        }
        return 0;
    }
 	/// <summary>
 	/// Same table as the power levels: 1–5 map to 500 through 20000, anything else to 0.
 	/// </summary>
 	public virtual int getCoinForSpinLevel(  int level ) {
        switch( level ) 
        {
            case 1: return 500; 
            case 2: return 1000; 
            case 3: return 5000; 
            case 4: return 10000;
            case 5: return 20000
            		;
        }
        return 0;
    }
    /// <summary>
    /// Same table again for guideline levels.
    /// </summary>
    public virtual int getCoinForGuideLineLevel(  int level ) {
        switch( level ) 
        {
            case 1: return 500; 
            case 2: return 1000; 
            case 3: return 5000; 
            case 4: return 10000;
            case 5: return 20000
            		;
        }
        return 0;
    }
}
