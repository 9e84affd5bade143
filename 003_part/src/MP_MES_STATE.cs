using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Multiplayer payload, copied byte for byte with Marshal; both peers rely on this field order.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct MP_MES_STATE
{
    public int state;
    public float time;
}
