/*
 * Serializable enum of four values, with COIN at 0 as the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_PRIZE_TYPE
{
    COIN,
    SUPER_SPIN,
    SUPER_GUIDELINE,
    SUPER_POWER
}
