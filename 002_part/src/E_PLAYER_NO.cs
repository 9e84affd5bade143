/*
 * Selects the first (0) or second (1) player slot in a match.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_PLAYER_NO
{
    PLAYER_NO_FIRST,
    PLAYER_NO_SECOND
}
