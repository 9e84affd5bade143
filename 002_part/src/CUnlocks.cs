/*
 * Records what has just been unlocked as three pairs: a flag saying whether that kind of unlock
 * happened, and the level, player or club it refers to. The setters store the value and raise the
 * flag, and the reset methods lower the flags.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CUnlocks
{
  public bool hasLevelUnlocked;
  public bool hasPlayerUnlocked;
  public bool hasClubUnlocked;

  public int levelUnlocked;
  public int playerUnlocked;
  /// <summary>
  /// The value fields mean something only while the matching has-flag is true.
  /// </summary>
  public E_CLUB_IND clubUnlocked;

  public CUnlocks()
  {
    reset();
  }

  public virtual void setLevelUnlocked(int level)
  {
    levelUnlocked = level;
    hasLevelUnlocked = true;
  }

  public virtual void setPlayerUnlocked(int player)
  {
    playerUnlocked = player;
    hasPlayerUnlocked = true;
  }

  public virtual void setClubUnlocked(E_CLUB_IND club)
  {
    clubUnlocked = club;
    hasClubUnlocked = true;
  }

  /// <summary>
  /// Only the flags are cleared here, so the stored values stay as they were until the next setter
  /// overwrites them.
  /// </summary>
  public virtual void reset()
  {
    hasLevelUnlocked = false;
    hasPlayerUnlocked = false;
    hasClubUnlocked = false;
  }

  public virtual void resetLevelUnlocked()
  {
    hasLevelUnlocked = false;
  }

  public virtual void resetPlayerUnlocked()
  {
    hasPlayerUnlocked = false;
  }

  public virtual void resetClubUnlocked()
  {
    hasClubUnlocked = false;
  }
};
