/*
 * Keeps shared preference values in static fields that the static constructor fills with defaults;
 * the instance methods do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public partial class Preferences : MonoBehaviour
{
    public static string Camera;
    public static float Damping;
    public static string PlayerName;

    public Preferences()
    {

    }

    /// <summary>
    /// Runs once before the first use of the class, so the defaults need no component instance.
    /// </summary>
    static Preferences()
    {
        Camera = "Smooth Follow";
        Damping = 1f;
        PlayerName = "Anonymous";
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
