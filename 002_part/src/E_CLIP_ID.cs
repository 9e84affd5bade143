/*
 * Clip IDs for menu, match, store, tutorial, multiplayer and spin events, valued from 0 in listed
 * order.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_CLIP_ID
{
    BACK_TO_MAIN_MENU,
    BUTTON_CLICK,
    POINT_ADD,
    COIN_ADD,
    COIN_REMOVE,
    PLAYER_UNLOCK,
    CLUB_UNLOCK,
    LEVEL_UNLOCK,
    GAME_WON,
    GAME_LOST,
    TURN_CHANGE,
    FAUL,
    TABLE_SCRATCH,
    TIME_ALMOST_END,
    COIN_PURSHACED,
    ERROR,
    ACHIVEMENT_UPDATE,
    GREAT_SHOT,
    FANTASTIC_SHOT,
    IMPOSSIBLE_SHOT,
    MATCH_START,
    MP_CHAT_RECEIVED,
    TUTOR_NEXT,
    TUTOR_CLICK,
    PROGRESS,
    MP_FIND_MATCH,
    MP_MATCH_FOUND,
    SPINING,
    SPIN_PRIZE_SELECT,
    SPIN_SHOW,
    /// <summary>
    /// Valued 30, the number of clip members listed before it.
    /// </summary>
    LAST_IND
}
