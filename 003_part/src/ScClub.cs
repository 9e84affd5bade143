/*
 * Describes clubs with a lock state, unlock level, entrance fee, multiplier and a bitmask of
 * player indices. ScClubStore builds a fixed table of six clubs in its constructor. CheckClubState
 * unlocks every club whose UnlockLevel the given level reaches, and GetClubState turns one club
 * into localized status text and a colour. GetLevelForLockedClub and UnlockCurrentLockedClub both
 * act on the first locked club in array order. GetAllowedPlayers filters the mask against the
 * ScPlayerStore found on the GameCenter object.
 */
using UnityEngine;

public class ScClub
{
    public bool IsLocked;
    public int UnlockLevel;
    public string Name;
    public string Location;
    public string SpriteName;
    public int multiplier;
    public int EntranceFee;
    /// <summary>
    /// Bit i set means player index i may appear in this club; only bits 0 to 31 are examined.
    /// </summary>
    public int PlayerMask;

    public int unlocekd_int = 345678;
    public ScClub()
    {
        PlayerMask = 0;
    }

    public int GetMultiplier()
    {
        return multiplier;
    }
    public int GetEntranceFee()
    {
        return EntranceFee;
    }
    public void SetPlayerMask(int mask)
    {
        PlayerMask = mask;
    }
    /// <summary>
    /// Returns the indices, in ascending order, of players whose bit is set and who are unlocked in
    /// the player store, or null rather than an empty array when none qualify.
    /// </summary>
    public int[] GetAllowedPlayers()
    {
        int count = 0;
        // Requires a GameObject named GameCenter that carries an ScPlayerStore component.
        ScPlayerStore player_store = ((ScPlayerStore)GameObject.Find("GameCenter").GetComponent("ScPlayerStore"));
        for (int i = 0; i < 32; i++)
        {
            // The first pass only counts matches so the array can be sized exactly, and the second
            // pass repeats the same test to fill it.
            if ((PlayerMask & (1 << i)) != 0 && player_store.getObject().getPlayer(i).isUnlocked)
            {
                count += 1;
            }
        }

        if (count > 0)
        {
            int[] allowed = new int[count];
            count = 0;
            for (int i = 0; i < 32; i++)
            {
                if ((PlayerMask & (1 << i)) != 0 && player_store.getObject().getPlayer(i).isUnlocked)
                {
                    allowed[count] = i;
                    count += 1;
                }
            }
            return allowed;
        }
        return null;
    }
}




/// <summary>
/// Owns the club table; callers pass indices 0 to 5, and any other index throws from the array
/// access.
/// </summary>
public class ScClubStore
{

    public int ClubCount;

    public ScClub[] Clubs;

    public ScClubStore()
    {
        // The array size and every loop in this class depend on this count, so a new club needs
        // both a higher count and a filled slot.
        ClubCount = 6;

        Clubs = new ScClub[ClubCount];
        for (int i = 0; i < ClubCount; i++)
        {
            Clubs[i] = new ScClub();
        }


        int count = 0;

        Clubs[count].Name = "Club Eye";
        // Club 0 starts unlocked with UnlockLevel 0, so CheckClubState would also unlock it at any
        // level of 0 or more.
        Clubs[count].IsLocked = false;
        Clubs[count].Location = "London";
        Clubs[count].UnlockLevel = 0;
        Clubs[count].SpriteName = "London, Club Eye v2";
        Clubs[count].multiplier = 1;
        Clubs[count].EntranceFee = 25;
        // Club 0 allows players 0, 1, 3, 4, 10 and 15; each later club keeps the same bits or
        // fewer, down to 10 and 15 only for the last.
        int club_alive = (1 << 15) | (1 << 10) | (1 << 4) | (1 << 3) | (1 << 1) | (1 << 0);
        Clubs[count].SetPlayerMask(club_alive);

        count = 1;
        Clubs[count].Name = "Club Ural";
        Clubs[count].IsLocked = true;
        Clubs[count].Location = "Moscow";
        Clubs[count].UnlockLevel = 7;
        Clubs[count].SpriteName = "Moscow, Club Urals v2";
        Clubs[count].multiplier = 2;
        Clubs[count].EntranceFee = 100;
        club_alive = (1 << 15) | (1 << 10) | (1 << 4) | (1 << 3) | (1 << 1);
        Clubs[count].SetPlayerMask(club_alive);

        count = 2;
        Clubs[count].Name = "Club Tower";
        Clubs[count].IsLocked = true;
        Clubs[count].Location = "New York City";
        Clubs[count].UnlockLevel = 15;
        Clubs[count].SpriteName = "New York, Club Tower v2";
        Clubs[count].multiplier = 4;
        Clubs[count].EntranceFee = 500;
        club_alive = (1 << 15) | (1 << 10) | (1 << 4) | (1 << 1);
        Clubs[count].SetPlayerMask(club_alive);

        count = 3;
        Clubs[count].Name = "Club Sprite";
        Clubs[count].IsLocked = true;
        Clubs[count].Location = "Seul";
        Clubs[count].UnlockLevel = 25;
        Clubs[count].SpriteName = "Club Spirit v2";
        Clubs[count].multiplier = 8;
        Clubs[count].EntranceFee = 1000;
        club_alive = (1 << 15) | (1 << 10) | (1 << 1);
        Clubs[count].SetPlayerMask(club_alive);

        count = 4;
        Clubs[count].Name = "Club Bosphoros";
        Clubs[count].IsLocked = true;
        Clubs[count].Location = "Istanbul";
        Clubs[count].UnlockLevel = 35;
        Clubs[count].SpriteName = "Istanbul, Club Bosphorus v2";
        Clubs[count].multiplier = 16;
        Clubs[count].EntranceFee = 2500;
        club_alive = (1 << 15) | (1 << 10) | (1 << 1);
        Clubs[count].SetPlayerMask(club_alive);

        count = 5;
        Clubs[count].Name = "Club Gladiator";
        Clubs[count].IsLocked = true;
        Clubs[count].Location = "Rome";
        Clubs[count].UnlockLevel = 45;
        Clubs[count].SpriteName = "Rome, Club Gladiator v2";
        Clubs[count].multiplier = 32;
        Clubs[count].EntranceFee = 5000;
        club_alive = (1 << 15) | (1 << 10);
        Clubs[count].SetPlayerMask(club_alive);

    }

    /// <summary>
    /// Only unlocks and never relocks. For example, cur_level 15 unlocks clubs 0 to 2 (levels 0, 7
    /// and 15) and leaves clubs 3 to 5 as they were.
    /// </summary>
    public void CheckClubState(int cur_level)
    {
        for (int i = 0; i < ClubCount; i++)
        {
            if (cur_level >= Clubs[i].UnlockLevel)
            {
                Clubs[i].IsLocked = false;
            }
        }
    }

    public void GetClubState(int ind, ref bool is_unlocked, ref string stat_str, ref Color text_color)
    {
        ScClub club = Clubs[ind];
        is_unlocked = !club.IsLocked;
        if (is_unlocked)
        {
            // The prize shown is twice the fee; for example, fee 500 shows a prize of 1000. The
            // result is green.
            stat_str = Localization.instance.Get("key_fee") + " " + club.EntranceFee + " " + Localization.instance.Get("key_coins") + "\n" + Localization.instance.Get("key_prize") + ": " + 2 * club.EntranceFee + " " + Localization.instance.Get("key_coins");
            text_color = Color.green;
        }
        else
        {
            // A locked club shows its required level and its fee in red.
            stat_str = Localization.instance.Get("key_level") + " " + club.UnlockLevel + "\n" + Localization.instance.Get("key_fee") + " " + club.EntranceFee + " " + Localization.instance.Get("key_coins");
            text_color = Color.red;
        }


    }


    public int GetClubCount()
    {
        return ClubCount;
    }

    public bool IsClubUnlocked(int ind)
    {
        return !Clubs[ind].IsLocked;
    }
    public string GetSpriteName(int ind)
    {
        return Clubs[ind].SpriteName;
    }

    /// <summary>
    /// Clubs are listed in rising UnlockLevel order, so the first locked one gives the next level
    /// to reach; -1 means every club is unlocked.
    /// </summary>
    public int GetLevelForLockedClub()
    {
        for (int i = 0; i < ClubCount; i++)
        {
            if (Clubs[i].IsLocked) return Clubs[i].UnlockLevel;

        }
        return -1;
    }
    /// <summary>
    /// Unlocks only the first locked club, whatever its UnlockLevel, and returns its index, or -1
    /// when none is locked.
    /// </summary>
    public int UnlockCurrentLockedClub()
    {
        for (int i = 0; i < ClubCount; i++)
        {
            if (Clubs[i].IsLocked)
            {
                Clubs[i].IsLocked = false;
                return i;
            }

        }
        return -1;
    }

    void ResetAllSavedData()
    {
    }

}
