/*
 * Counts games, wins and the current win streak for one game type, and saves or loads those three
 * counters in PlayerPrefs under keys built from a caller-supplied prefix.
 */
using UnityEngine;

[System.Serializable]
public class CGameStat
{
    public int winCount;
    public int gameCount;	
	public int winStreak;

    public CGameStat()
    {
        winCount = 0;
        gameCount = 0;
        winStreak = 0;
    }
	
	public virtual  void save( string prefix )
    {
        PlayerPrefs.SetInt(prefix +"_winCount", winCount);
        PlayerPrefs.SetInt(prefix + "_gameCount", gameCount);
        PlayerPrefs.SetInt(prefix + "_winStreak", winStreak);
	}
	
	public virtual  void load( string prefix )
    {
        winCount = PlayerPrefs.GetInt(prefix + "_winCount");
        gameCount = PlayerPrefs.GetInt(prefix + "_gameCount");
        winStreak = PlayerPrefs.GetInt(prefix + "_winStreak");
	}
	
	public virtual  void setMatchResult( bool res  )
    {
        // A win raises all three counters; a loss counts the game and resets the streak, so a
        // streak of 3 followed by a loss becomes 0.
        if (res)
        {
            gameCount++;
            winCount++;
            winStreak++;
        }
        else
        {
            gameCount++;
            winStreak = 0;
        }
	}
}
