/*
 * Licence tiers valued from 1: LITE is 1, PRO is 2; 0 names none.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_LICENCE
{
    LICENCE_LITE = 1,
    LICENCE_PRO
}
