/*
 * Shot time limit settings, from infinite to extremely short, valued 0 to 4.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_SHOT_DURATION
{
    SHOT_DURATION_INFINITE,
    SHOT_DURATION_LOCAL_MP,
    SHOT_DURATION_NORMAL,
    SHOT_DURATION_SHORT,
    SHOT_DURATION_EXTREMELY_SHORT
}
