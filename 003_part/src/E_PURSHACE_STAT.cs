using System;
using UnityEngine;

[Serializable]
public enum E_PURSHACE_STAT
{
    /// <summary>
    /// IDLE is 0, the default: no purchase is in progress or done.
    /// </summary>
    PURSHACE_STAT_IDLE,
    PURSHACE_STAT_OK,
    PURSHACE_STAT_FAIL,
    PURSHACE_STAT_CANCELED
}
