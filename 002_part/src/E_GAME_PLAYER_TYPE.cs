/*
 * Who takes part in a match: single, offline, online, or AI players.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_GAME_PLAYER_TYPE
{
    PLAYER_TYPE_SINGLE_PLAYER,
    PLAYER_TYPE_TWO_PLAYER_OFFLINE,
    PLAYER_TYPE_TWO_PLAYER_ONLINE,
    PLAYER_TYPE_REAL_TO_AI,
    PLAYER_TYPE_AI_TO_AI
}
