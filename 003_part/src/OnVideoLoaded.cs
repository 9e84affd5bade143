/// <summary>
/// Another parameterless void callback, the same shape as OnRespin.
/// </summary>
public delegate void OnVideoLoaded();
