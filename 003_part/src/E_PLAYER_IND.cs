using System;
using UnityEngine;

[Serializable]
public enum E_PLAYER_IND
{
    /// <summary>
    /// Player store slots: 6 is always the local player, 7 the remote one (CPlayerStore).
    /// </summary>
    PLAYER_IND_MAIN = 6,
    PLAYER_IND_REMOTE = 7
}
