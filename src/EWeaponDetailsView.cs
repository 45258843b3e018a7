/// <summary>
/// Weapon details screen views; the first three are pinned to 0, 1 and 2.
/// </summary>
public enum EWeaponDetailsView
{
	Magazine = 0,
	ClipUpgrade = 1,
	SightsUpgrade = 2,
	WeaponMod,
	NoSelection,
	ConfirmWeaponPurchase,
	PreviewWeapon
}
