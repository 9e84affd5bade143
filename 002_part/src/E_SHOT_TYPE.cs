/*
 * Shot grades valued from 1, NICE_SHOT through IMPOSSIBLE_SHOT; 0 names none.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_SHOT_TYPE
{
    NICE_SHOT = 1,
    GREAT_SHOT,
    FANTASTIC_SHOT,
    IMPOSSIBLE_SHOT
}
