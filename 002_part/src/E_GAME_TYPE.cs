/*
 * Game variants valued 0 to 6 in listed order.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_GAME_TYPE
{
    GAME_TYPE_8_BALL,
    GAME_TYPE_9_BALL,
    GAME_TYPE_10_BALL,
    GAME_TYPE_3_CUSHION,
    GAME_TYPE_1_CUSHION,
    GAME_TYPE_0_CUSHION,
    GAME_TYPE_8_BALL_UK,
    /// <summary>
    /// Valued 7, one past the last real game type.
    /// </summary>
    GAME_TYPE_END
}
