/*
 * Serializable enum with one member, ALBUM, which is 0 and the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum E_PHOTO_TYPE
{
    ALBUM
}
