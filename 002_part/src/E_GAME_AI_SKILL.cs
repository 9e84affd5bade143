/*
 * Ten AI skill levels, valued 0 (JUNIOR) through 9 (MAGNIFICIENT) in the order listed.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_GAME_AI_SKILL
{
    GAME_AI_SKILL_JUNIOR,
    GAME_AI_SKILL_AMETEUR,
    GAME_AI_SKILL_SKILLED,
    GAME_AI_SKILL_PRO,
    GAME_AI_SKILL_SHARK,
    GAME_AI_SKILL_EXPERT,
    GAME_AI_SKILL_ELITE,
    GAME_AI_SKILL_MASTER,
    GAME_AI_SKILL_GRAND_MASTER,
    GAME_AI_SKILL_MAGNIFICIENT
}
