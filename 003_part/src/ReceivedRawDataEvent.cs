/// <summary>
/// CGooglePlayAndroidServices invokes this with the sender id and raw bytes of each received
/// message.
/// </summary>
public delegate void ReceivedRawDataEvent(string id, byte[] data);
