/*
 * Callback type handed one DateTime, a value type, so the argument is never null.
 */
using System;

public delegate void OnReceivedCurrentDate(DateTime date);
