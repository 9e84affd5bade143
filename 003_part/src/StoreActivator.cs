/// <summary>
/// Parameterless void callback type; it carries no data to its target.
/// </summary>
public delegate void StoreActivator();
