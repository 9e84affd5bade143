using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Multiplayer payload, copied byte for byte with Marshal; both peers rely on this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct MP_MES_PLAYER_INFO
{
    public uint coin;
    public int level;
    public uint xpSoFar;
    public short winStreak;
    public float winPercent;
    public int gamePlayed;
    public byte countryCode;
    public int total_pots;
    public byte version_major;
    public byte version_minor;
}
