// Where a HUD mini dialog sits; src names no member.
public enum EMiniDialogPosition
{
}
