using System;
using UnityEngine;

/// <summary>
/// Plain settings for sliding. This class holds the values and applies none of them itself.
/// </summary>
[System.Serializable]
public class CharacterMotorSliding
{
    // Does this script currently respond to input?
    public bool enabled = true;
    
    // How fast the controlled char should be sliding sidewards?
    public float slidingSpeed = 15;
    
    // How much control has the player in the air?
    public float sidewaysControl = 1.0f;
    
    // How much control has the player in the air when trying to break/accellerate?
    public float speedControl = 0.4f;
}
