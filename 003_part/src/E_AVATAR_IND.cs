using System;
using UnityEngine;

[Serializable]
public enum E_AVATAR_IND
{
    /// <summary>
    /// Player store slots of the avatars sold in the store (CPlayerStore.init): RPG is Free, PRADA
    /// is Xavier.
    /// </summary>
    AVATAR_IND_WILL = 1,
    AVATAR_IND_RPG = 3,
    AVATAR_IND_CINDY = 4,
    AVATAR_IND_MAGGIE = 10,
    AVATAR_IND_PRADA = 15
}
