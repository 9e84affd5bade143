/*
 * Table state for one multiplayer sync: eleven single-byte flags and scores, an XP increment, a
 * ball mask and sixteen ball positions, where index 0 is the cue ball per BallID.
 */
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Multiplayer payload, copied byte for byte with Marshal; both peers rely on this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct MP_MES_SYNC_TABLE
{
    public byte isStartup;
    public byte turn;
    public byte ballTypeOwnAndOpponent;
    public byte isFaul;
    public byte faulCode;
    public byte ownGameScore;
    public byte opponentGameScore;
    public byte ownMatchScore;
    public byte opponentMatchScore;
    public byte isGameEnd;
    public byte isMatchEnd;
    /// <summary>
    /// Sequential layout pads one byte after the eleven byte fields, so xpInc starts at offset 12.
    /// </summary>
    public float xpInc;
    public int ballEnableMask;
    /// <summary>
    /// Sixteen Vector3 values of three floats each take 192 bytes, which makes the struct 212
    /// bytes.
    /// </summary>
    public Vector3 posBall0;
    public Vector3 posBall1;
    public Vector3 posBall2;
    public Vector3 posBall3;
    public Vector3 posBall4;
    public Vector3 posBall5;
    public Vector3 posBall6;
    public Vector3 posBall7;
    public Vector3 posBall8;
    public Vector3 posBall9;
    public Vector3 posBall10;
    public Vector3 posBall11;
    public Vector3 posBall12;
    public Vector3 posBall13;
    public Vector3 posBall14;
    public Vector3 posBall15;
}
