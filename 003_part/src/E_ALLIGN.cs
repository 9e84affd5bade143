/*
 * Serializable enum of four values in declared order, LEFT 0 through BOTTOM 3.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_ALLIGN
{
    LEFT,
    RIGHT,
    TOP,
    BOTTOM
}
