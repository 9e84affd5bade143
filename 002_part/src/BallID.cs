using System;
using UnityEngine;

/// <summary>
/// Ball indexes that makeFirstShoot reads: the cue ball is 0 and the first object ball is 1.
/// </summary>
public static class BallID
{
    public const int CLR_WHITE = 0;
    public const int CLR_PINK = 1;
}
