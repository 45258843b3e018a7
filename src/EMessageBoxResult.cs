/// <summary>
/// Outcome of a message box: none, still waiting, or the button pressed.
/// </summary>
public enum EMessageBoxResult
{
	None,
	Waiting,
	OK,
	Cancel,
	Yes,
	No,
}
