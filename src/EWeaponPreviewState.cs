/// <summary>
/// Weapon preview modes: plain, or showing upgrades.
/// </summary>
public enum EWeaponPreviewState
{
	Normal,
	ShowUpgrades
}
