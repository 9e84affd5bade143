/*
 * Serializable enum of two values: OK is 0, the default, and OK_CANCEL is 1.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_QUESTION_BOX_BUTTON_STYLE
{
    OK,
    OK_CANCEL
}
