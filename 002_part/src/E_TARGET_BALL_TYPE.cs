/*
 * Ball group a player targets: NONE, SOLID, STRIP, WHITE, YELLOW or ALL, valued 0 to 5.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_TARGET_BALL_TYPE
{
    TARGET_BALL_TYPE_NONE,
    TARGET_BALL_TYPE_SOLID,
    TARGET_BALL_TYPE_STRIP,
    TARGET_BALL_TYPE_WHITE,
    TARGET_BALL_TYPE_YELLOW,
    TARGET_BALL_TYPE_ALL
}
