/// <summary>
/// Subtype values; the enum has one member, Normal.
/// </summary>
public enum EIAPSubType
{
	Normal
}
