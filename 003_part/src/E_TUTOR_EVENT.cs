using System;
using UnityEngine;

[Serializable]
public enum E_TUTOR_EVENT
{
    /// <summary>
    /// CTutorial ORs these into one mask and tests each bit, so every value is a distinct
    /// power of two.
    /// </summary>
    LAST_MOVE_CTRL_CLICK = 1,
    LAST_SPIN_CTRL_CLICK = 2,
    LAST_TOPVIEW_CTRL_CLICK = 4,
    LAST_SHOT_CTRL = 8,
    LAST_DISABLE_SHOT = 16
}
