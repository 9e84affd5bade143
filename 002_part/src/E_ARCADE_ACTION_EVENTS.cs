/*
 * Serializable enum of three values, with NONE at 0 as the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_ARCADE_ACTION_EVENTS
{
    NONE,
    BALL_HIT,
    BALL_POT
}
