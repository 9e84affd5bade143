/*
 * Who controls a player: local person (0), AI (1), or remote (2).
 */
using System;
using UnityEngine;

[Serializable]
public enum E_PLAYER
{
    PLAYER_REAL,
    PLAYER_AI,
    PLAYER_REMOTE
}
