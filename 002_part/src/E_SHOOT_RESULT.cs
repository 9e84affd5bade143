/*
 * Shot outcomes: point won, foul, or foul that also gives ball in hand.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_SHOOT_RESULT
{
    SHOOT_RESULT_POINT_WON,
    SHOOT_RESULT_FAUL,
    SHOOT_RESULT_FAUL_AND_BALL_AT_HAND
}
