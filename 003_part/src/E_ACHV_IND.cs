using System;
using UnityEngine;

[Serializable]
public enum E_ACHV_IND
{
    /// <summary>
    /// Indexes ScXPStore, 0 to 9, in the order CPerformance asks for the multipliers by number
    /// (cut 0 ... quick 9).
    /// </summary>
    ACVH_CUT,
    ACVH_FOLLOW,
    ACVH_DRAW,
    ACVH_MASSE,
    ACVH_JUMP,
    ACVH_RAIL,
    ACVH_POT,
    ACVH_COMBO,
    ACVH_HIGHSPEED,
    ACVH_QUICK
}
