using System;
using UnityEngine;

[Serializable]
public enum E_ACHIEVEMENT_TYPE
{
    /// <summary>
    /// Indexes ScXPStore.Store, so the values run 0 to 9.
    /// </summary>
    CUES,
    CHALK,
    MASSE_STROKE,
    SPIN1,
    SPIN2,
    BALL1,
    BALL2,
    TABLE1,
    TABLE2,
    TABLE3
}
