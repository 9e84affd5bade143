/*
 * Represents a band of levels from lower to upper, both inclusive, where every level in the band
 * costs the same xp, and answers whether a level falls in the band and how much xp it adds up to.
 */
using System;
using UnityEngine;

[System.Serializable]
public class CLevelPart
{
  public int lower;
  public int upper;
  public float xp; // experience required to reach the next level

  public CLevelPart() 
  {
    var level = 0;
    setParam(0,0,level);
  }

  public virtual void setParam(int _lower, int _upper, int _xp)
  {
    lower = _lower;
    upper = _upper;
    xp = _xp;
  }

  public virtual bool contains(int level)
  {
    return ((level >= lower) && (level <= upper));
  }

  public virtual float getXpToTheLevel(int level)
  {
    if (!contains(level))
    {
      return -1;
    }
    else
    {
      // The result is cumulative from the start of the band: with lower 5, upper 9 and xp 10,
      // level 7 gives (7-5+1)*10 = 30, and getTotalXp gives 50.
      return (level - lower + 1) * xp;
    }
  }

  public virtual float getTotalXp()
  {
    return (upper - lower + 1) * xp;
  }

  public virtual bool isBigger(int level)
  {
    return level > upper;
  }
};
