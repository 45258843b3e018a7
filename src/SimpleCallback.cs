/// <summary>
/// Parameterless callback with no result, used for the message box's OK and Cancel.
/// </summary>
public delegate void SimpleCallback();
