using System;
using UnityEngine;

[Serializable]
public enum E_MESSAGE_ID
{
    /// <summary>
    /// Sent as the last byte of every multiplayer packet, so the values stay below 256.
    /// </summary>
    MESSAGE_ID_BEFORE_SHOT,
    MESSAGE_ID_TABLE_SYNC,
    MESSAGE_ID_CMD,
    MES_ID_STATE,
    MES_ID_PLAYER_INFO,
    MES_ID_ERROR,
    MES_ID_CHAT,
    MES_ID_PROFLE_INFO_DISPLAY_NAME,
    MES_ID_PROFLE_INFO_PROFILE_URL
}
