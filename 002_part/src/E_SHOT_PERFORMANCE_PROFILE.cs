/*
 * Two shot performance profiles, LOW (0) and HIGH (1), in listed order.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_SHOT_PERFORMANCE_PROFILE
{
    SHOT_PERFORMANCE_PROFILE_LOW,
    SHOT_PERFORMANCE_PROFILE_HIGH
}
