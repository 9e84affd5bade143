/// <summary>
/// Callback type that takes one string and returns nothing.
/// </summary>
public delegate void GetTimeToNextSpin(string val);
