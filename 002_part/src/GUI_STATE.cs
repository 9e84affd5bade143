/*
 * Menu states for picking play mode, game type, player type and game info.
 */
using System;
using UnityEngine;

[Serializable]
public enum GUI_STATE
{
    STATE_SELECT_PLAY_MODE,
    STATE_SELECT_GAME_TYPE,
    STATE_SELECT_PLAYER_TYPE,
    STATE_SELECT_GAME_INFO
}
