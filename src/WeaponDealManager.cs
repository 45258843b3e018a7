// the kind of a weapon deal
public enum DealType
{
	None,
}

// Weapon deals: the game offered the next tier weapon of a mission's weapon class at a reduced gold price. Nothing
// shows, buys or turns down such a deal, so UpdateDeals has none to work out.
public static class WeaponDealManager
{
	/// <summary>
	/// Does nothing for any weapon class.
	/// </summary>
	public static void UpdateDeals(EWeaponClass eClass)
	{
	}
}
