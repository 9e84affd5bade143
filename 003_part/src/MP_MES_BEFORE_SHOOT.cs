using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Multiplayer payload, copied byte for byte with Marshal; both peers rely on this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct MP_MES_BEFORE_SHOOT
{
    public byte validity;
    public byte byte0;
    public byte byte1;
    public byte byte2;
    public byte byte3;
    public byte byte4;
    public byte isShotMade;
    public byte cueBallInd;
    public byte holeNomination;
    public byte topViewEn;
    public byte cue_power_level;
    public byte cue_spin_level;
    public byte cue_guideline_level;
    public int counter;
    public Vector3 cuePos;
    public Vector3 cueLookDir;
    public Vector3 cueBallPos;
    public Vector3 camPos;
    public Vector3 camDir;
    public Vector3 netForce;
    public Vector3 forcePosition;
    public float aimX;
    public float aimY;
    public float pitch;
    public float force;
}
