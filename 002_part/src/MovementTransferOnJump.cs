/*
 * Ways movement carries over on a jump: none, initial, permanent, or locked.
 */
using System;
using UnityEngine;

[Serializable]
public enum MovementTransferOnJump
{
    None,
    InitTransfer,
    PermaTransfer,
    PermaLocked
}
