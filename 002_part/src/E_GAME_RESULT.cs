/*
 * Match outcome: first player wins (0), second wins (1), or draw (2).
 */
using System;
using UnityEngine;

[Serializable]
public enum E_GAME_RESULT
{
    RESULT_FIRST_WIN,
    RESULT_SECOND_WIN,
    RESULT_DRAW
}
