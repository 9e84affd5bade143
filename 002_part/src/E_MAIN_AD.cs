/*
 * Main advertising network choices, valued 1 to 5; 0 names no member.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_MAIN_AD
{
    CHART_BOOST = 1,
    REVMOB,
    APPLOVIN,
    LEADBOLT,
    STARTAPP
}
