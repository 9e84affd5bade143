using System;
using UnityEngine;

[Serializable]
public enum E_MP_CMD
{
    /// <summary>
    /// Sent as one byte in MP_MES_CMD, so the values stay below 256.
    /// </summary>
    MP_CMD_DATA_RCV_RDY,
    MP_CMD_REMATCH_REQ,
    MP_CMD_REMATCH_REQ_RCV,
    MP_CMD_QUIT,
    MP_CMD_GAME_RESTART_PROC,
    MP_CMD_GAME_RESTART_CANCEL_PROC,
    MES_ID_PLAYER_INFO,
    MP_CMD_MT_SENT,
    MP_CMD_MT_SENT_ACK,
    MP_CMD_PLAYER_QUITED,
    MP_CMD_HEART_BEAT,
    MP_CMD_SHOOT_MADE,
    MP_CMD_TABLE_SYNC
}
