/// <summary>
/// Which buttons a message box offers: OK alone, OK/Cancel, or Yes/No.
/// </summary>
public enum EMessageBoxButtons
{
	OkOnly,
	OkCancel,
	YesNo,
}
