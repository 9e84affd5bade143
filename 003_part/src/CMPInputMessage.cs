/*
 * Keeps its own copy of incoming bytes; a null input throws.
 */
using UnityEngine;
using System;

public struct CMPInputMessage
{
    public byte[] data;

    public void From(byte[] input)
    {
        data = new byte[input.Length];
        input.CopyTo(data, 0);
    }
}
