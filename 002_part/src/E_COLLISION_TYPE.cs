/*
 * Collision kinds a ball can take part in, valued 0 to 4.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_COLLISION_TYPE
{
    COLLISON_TYPE_BALL_TO_BALL,
    COLLISON_TYPE_BALL_TO_HOLE,
    COLLISON_TYPE_BALL_TO_RAIL,
    COLLISON_TYPE_OUT_OF_TABLE,
    COLLISON_TYPE_CUE_BALL_JUMP
}
