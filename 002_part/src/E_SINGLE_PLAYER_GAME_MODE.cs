/*
 * Single-player mode choices, valued 0 (CLASSIC) through 3 (NOWAY).
 */
using System;
using UnityEngine;

[Serializable]
public enum E_SINGLE_PLAYER_GAME_MODE
{
    CLASSIC,
    ADRENALINE,
    BLIND,
    NOWAY
}
