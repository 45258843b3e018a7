// Where a HUD mini dialog sits.
public enum EMiniDialogPosition
{
}
