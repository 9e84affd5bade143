/// <summary>
/// Parameterless void callback; any method taking nothing and returning void matches.
/// </summary>
public delegate void MessageBoxDelegate();
