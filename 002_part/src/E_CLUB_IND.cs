using System;
using UnityEngine;

[Serializable]
public enum E_CLUB_IND
{
    CLUB_IND_LONDON,
    CLUB_IND_MOSCOW,
    CLUB_IND_NEW_YORK,
    CLUB_IND_SEUL,
    CLUB_IND_IST,
    CLUB_IND_ROME,
    CLUB_IND_VIRTUAL,
    /// <summary>
    /// CLUB_IND_UNDEF shares value 6 with CLUB_IND_VIRTUAL, so the two compare equal.
    /// </summary>
    CLUB_IND_UNDEF = 6,
    /// <summary>
    /// Time attack play (value 7), not one of ScClubStore's clubs; ScGameMenu tests for it before it
    /// indexes the club store.
    /// </summary>
    CLUB_IND_TIME_ATTACK
}
