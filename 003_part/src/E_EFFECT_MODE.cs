/*
 * Serializable enum of five values; NONE is 0, the default for fields.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_EFFECT_MODE
{
    NONE,
    APPEAR,
    DISAPPEAR,
    BALL_HIT,
    APPEAR_WHEN_UNSELECTED
}
