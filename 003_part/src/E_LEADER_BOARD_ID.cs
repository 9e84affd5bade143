/*
 * PublishScore sends each member's name as the board id, so renaming a member changes which board
 * is used.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_LEADER_BOARD_ID
{
    TOTAL_XP,
    LEVEL,
    WIN_COUNT,
    NICE_SHOT_COUNT,
    GREAT_SHOT_COUNT,
    FANTASTIC_SHOT_COUNT,
    IMPOSSIBLE_SHOT_COUNT
}
