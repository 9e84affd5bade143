/*
 * Keeps each game type's lock state in PlayerPrefs under keys built from its Name. Save writes a
 * _Saved flag of 1 and an _IsLocked value that is 0 when locked or unlocekd_int when unlocked, and
 * Load treats only an exact match with unlocekd_int as unlocked. ScGameTypeStore fills seven
 * entries indexed by E_GAME_TYPE casts, which must fall in 0 to 6. It then sets names, default
 * locks, levels and prices, saves the defaults for any entry never saved, loads each entry, and
 * finally marks every entry unlocked in memory.
 */
using UnityEngine;

public class ScGameType
{
    public bool IsLocked;
    public int UnlockLevel;
    public float Price;
    public string Name;
    public string StorePrice;

    public int unlocekd_int = 345678;
    /// <summary>
    /// New entries start locked with an empty store price until a caller sets them.
    /// </summary>
    public ScGameType()
    {
        IsLocked = true;
        StorePrice = string.Empty;
    }

    public void Save()
    {
        // Name must be set before Save, Load or IsSavedBefore because it forms every key; a null
        // Name throws here.
        PlayerPrefs.SetInt("GameType" + Name.ToString() + "_Saved", 1);

        if (IsLocked)
        {
            PlayerPrefs.SetInt("GameType" + Name.ToString() + "_IsLocked", 0);

        }
        else
        {
            PlayerPrefs.SetInt("GameType" + Name.ToString() + "_IsLocked", unlocekd_int);
        }
    }
    public void Load()
    {
        // GetInt returns 0 for a missing key, so an entry that was never saved loads as locked.
        int t = PlayerPrefs.GetInt("GameType" + Name.ToString() + "_IsLocked");

        if (t == 0)
        {
            IsLocked = true;
        }
        else if (t == unlocekd_int)
        {
            IsLocked = false;
        }
        else
        {
            // Any other stored value also counts as locked.
            IsLocked = true;
        }
    }

    public bool IsSavedBefore()
    {
        // A missing key reads as 0, which reports the entry as not yet saved.
        if (PlayerPrefs.GetInt("GameType" + Name.ToString() + "_Saved") == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void SetStorePrice(string str)
    {
        StorePrice = str;
    }

}




public class ScGameTypeStore
{

    public ScGameType[] Games;

    public int GameCount;

    /// <summary>
    /// When reset_saved_data is true, each entry's default from code overwrites whatever was saved.
    /// </summary>
    public ScGameTypeStore(bool reset_saved_data)
    {
        GameCount = 7;

        Games = new ScGameType[GameCount];

        for (int i = 0; i < GameCount; i++)
        {
            Games[i] = new ScGameType();
        }

        // Names are part of the save keys, so renaming an entry detaches it from its earlier
        // saves.
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL].Name = "8Ball";
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK].Name = "8BallUK";
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_8_BALL_UK].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_9_BALL].Name = "9Ball";
        // 9Ball is the only entry locked by default.
        Games[(int)E_GAME_TYPE.GAME_TYPE_9_BALL].IsLocked = true;
        Games[(int)E_GAME_TYPE.GAME_TYPE_9_BALL].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_9_BALL].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_10_BALL].Name = "10Ball";
        Games[(int)E_GAME_TYPE.GAME_TYPE_10_BALL].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_10_BALL].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_10_BALL].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_0_CUSHION].Name = "0Cushion";
        Games[(int)E_GAME_TYPE.GAME_TYPE_0_CUSHION].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_0_CUSHION].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_0_CUSHION].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_1_CUSHION].Name = "1Cushion";
        Games[(int)E_GAME_TYPE.GAME_TYPE_1_CUSHION].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_1_CUSHION].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_1_CUSHION].Price = 0.99f;

        Games[(int)E_GAME_TYPE.GAME_TYPE_3_CUSHION].Name = "3Cushion";
        Games[(int)E_GAME_TYPE.GAME_TYPE_3_CUSHION].IsLocked = false;
        Games[(int)E_GAME_TYPE.GAME_TYPE_3_CUSHION].UnlockLevel = 22;
        Games[(int)E_GAME_TYPE.GAME_TYPE_3_CUSHION].Price = 0.99f;


        for (int i = 0; i < GameCount; i++)
        {
            if (reset_saved_data)
            {
                Games[i].Save();
            }


            // Writes defaults only for entries that have no _Saved flag yet, so the Load below
            // always finds a key.
            if (!Games[i].IsSavedBefore())
            {
                Games[i].Save();
            }
            // Load applies the stored state, so a game unlocked in an earlier session stays
            // unlocked.
            Games[i].Load();


        }

        // Set all open permanently
        for (int i = 0; i < GameCount; i++)
        {
            // Runs after Load and does not call Save, so the stored state is left as it was while
            // every entry reads as unlocked in this session.
            Games[i].IsLocked = false;
        }

    }

    public bool IsUnlocked(int no)
    {
        return !Games[no].IsLocked;
    }

    public string GetName(int no)
    {
        return Games[no].Name;
    }
    public int GetCount()
    {
        return GameCount;
    }

    public int GetUnlockLevel(int no)
    {
        return Games[no].UnlockLevel;
    }

    public float GetPrice(int no)
    {
        return Games[no].Price;
    }
    public string GetStorePrice(int no)
    {
        return Games[no].StorePrice;
    }

    public void SetStorePrice(int no, string val)
    {
        Games[no].SetStorePrice(val);
    }


    /// <summary>
    /// Unlike the constructor's final loop, this writes the unlock to PlayerPrefs immediately.
    /// </summary>
    public void SetUnlocked(int no)
    {
        Games[no].IsLocked = false;
        Games[no].Save();
    }




}
