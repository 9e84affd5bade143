/*
 * Tracks a multiplier for each achievement entry that doubles when acquired, capped at 8, and
 * persists it in PlayerPrefs under a key made from the entry's Id. ScXPStore creates ten ScXPBase
 * entries with ids 0 to 9, optionally overwrites their saved values with the default of 1, loads
 * each, and then sets MaxPoint per E_ACHIEVEMENT_TYPE. AcquireForNextMultiplier multiplies by
 * LevelRatio, clamps the result and saves it; the other store methods read that value to report a
 * price, the next step or an index.
 */
using UnityEngine;

public class ScXPBase
{
    public int Id;
    public int CurrentMultiplier;
    public float MaxPoint;

    public ScXPBase()
    {
        Id = -1;
        CurrentMultiplier = 1;
    }

    /// <summary>
    /// Also resets the multiplier to 1, so it must come before Load or it would discard the loaded
    /// value.
    /// </summary>
    public void SetID(int no)
    {
        Id = no;
        CurrentMultiplier = 1;

    }
    public void SetMultiplier(int multip)
    { 
        CurrentMultiplier = multip; 
    
    }

    public int GetMultiplier()
    {
        return CurrentMultiplier;
    }
    public void SetMaxPoint(float point)
    {
        MaxPoint = point;
    }

    public float GetMaxPoint()
    {
        return MaxPoint;
    }

    public void Save()
    {
        PlayerPrefs.SetInt("XpInd" + Id.ToString() + "_Multiplier", CurrentMultiplier);
    }

    public void Load()
    {
        // A missing key reads as 0; any value below 1 writes the current in-memory multiplier so
        // that the key exists before it is read back.
        int t = PlayerPrefs.GetInt("XpInd" + Id.ToString() + "_Multiplier");

        if (t < 1)
        {
            Save();
            CurrentMultiplier = PlayerPrefs.GetInt("XpInd" + Id.ToString() + "_Multiplier");
        }

        CurrentMultiplier = PlayerPrefs.GetInt("XpInd" + Id.ToString() + "_Multiplier");


    }

}




public class ScXPStore
{

    public ScXPBase[] Store;

    public int XpCount;
    public int MaxMultiplier;
    public int LevelRatio;

    /// <summary>
    /// Ids match array positions, so E_ACHIEVEMENT_TYPE casts below must fall in 0 to 9.
    /// </summary>
    public ScXPStore(bool reset_saved_data)
    {

        XpCount = 10;
        MaxMultiplier = 8;
        LevelRatio = 2;
        Store = new ScXPBase[XpCount];
        for (int i = 0; i < XpCount; i++)
        {
            Store[i] = new ScXPBase();
            Store[i].SetID(i);
            if (reset_saved_data)
            {
                Store[i].Save();
            }
            Store[i].Load();

        }


        Store[((int)E_ACHIEVEMENT_TYPE.CUES)].SetMaxPoint(2f);
        Store[((int)E_ACHIEVEMENT_TYPE.CHALK)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.MASSE_STROKE)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.SPIN1)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.SPIN2)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.BALL1)].SetMaxPoint(2f);
        Store[((int)E_ACHIEVEMENT_TYPE.BALL2)].SetMaxPoint(2f);
        Store[((int)E_ACHIEVEMENT_TYPE.TABLE1)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.TABLE2)].SetMaxPoint(1f);
        Store[((int)E_ACHIEVEMENT_TYPE.TABLE3)].SetMaxPoint(2f);
    }

    /// <summary>
    /// Prices follow the steps 1 to 2 to 4: 100, 400 and 1500. Any other value, including the cap
    /// of 8, falls through to 100.
    /// </summary>
    public int GetRequiredCoinForNextMultiplier(int ind)
    {
        if (Store[ind].CurrentMultiplier == 1)
            return 100;

        if (Store[ind].CurrentMultiplier == 2)
            return 400;

        if (Store[ind].CurrentMultiplier == 4)
            return 1500;

        return 100;
    }

    public void AcquireForNextMultiplier(int ind)
    {
        // For example, 4 * 2 = 8 reaches the cap, and 8 * 2 = 16 is clamped back to 8.
        Store[ind].CurrentMultiplier *= LevelRatio;

        if (Store[ind].CurrentMultiplier >= MaxMultiplier)
        {
            Store[ind].CurrentMultiplier = MaxMultiplier;
        }

        Store[ind].Save();
    }

    public int GetNextMultiplier(int ind, ref bool all_acquired)
    {
        all_acquired = false;

        // Once the cap is reached, all_acquired is set and the current value is returned instead
        // of a doubled one.
        if (Store[ind].CurrentMultiplier >= MaxMultiplier)
        {
            all_acquired = true;
            return Store[ind].CurrentMultiplier;
        }
        else
        {
            return (LevelRatio * Store[ind].CurrentMultiplier);
        }
    }

    public int GetCurrentMultiplier(int ind)
    {
        return Store[ind].CurrentMultiplier;
    }

    /// <summary>
    /// Maps 2, 4 and 8 to 0, 1 and 2; 1 and any other value give -1.
    /// </summary>
    public int GetCurrentMultiplierInd(int ind)
    {
        int multiplier = Store[ind].CurrentMultiplier;
        if (multiplier == 1)
            return -1;

        if (multiplier == 2)
            return 0;

        if (multiplier == 4)
            return 1;

        if (multiplier == 8)
            return 2;
        return -1;
    }

    public ScXPBase GetXp(int ind)
    {
        return Store[ind];
    }
}
