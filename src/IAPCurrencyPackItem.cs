// A store product that gives both gold and coins. Its Type stays Invalid so that it is never offered as a single
// currency pack (GetSmallestIAPToCoverCost).
public class IAPCurrencyPackItem : IAPItem
{
	private int m_iGold;
	private int m_iCoins;

	public IAPCurrencyPackItem(string gameID, string storeConnectID, int iGold, int iCoins, string strDiscountPercentageID, string strRibbonTextID, bool isConsumable)
		: base(gameID, storeConnectID, ECurrencyType.Invalid, 0, strDiscountPercentageID, strRibbonTextID, isConsumable)
	{
		m_iGold = iGold;
		m_iCoins = iCoins;
	}

	public int GetGold()
	{
		return m_iGold;
	}

	public int GetCoins()
	{
		return m_iCoins;
	}

	// Nothing of a pack is kept in the save: what it gave is in the player's currency.
	public void ClearSave()
	{
	}
}
