using System;

// A time-limited bundle (weapons and currency packs) bought as one store product. Once unlocked it can be bought
// for m_iDurationHours, then it expires; the unlock time and purchase are kept in the save.
public class IAPDealItem : IAPItem
{
	private string[] m_aContentIDs;
	private int m_iDurationHours;
	private bool m_bUnlocked = false;
	private bool m_bPurchased = false;
	private DateTime m_dtUnlockTime = new DateTime(2000, 1, 1);

	public IAPDealItem(string gameID, string storeConnectID, string strContent1, string strContent2, string strContent3, string strContent4, string strContent5, int iDurationHours, bool isConsumable)
		: base(gameID, storeConnectID, ECurrencyType.Invalid, 0, null, null, isConsumable)
	{
		m_aContentIDs = new string[] { strContent1, strContent2, strContent3, strContent4, strContent5 };
		m_iDurationHours = iDurationHours;
	}

	public string[] GetContentIDs()
	{
		return m_aContentIDs;
	}

	// Label text of content 1..5: the amount of a currency pack, empty for other content.
	public string GetElementText(int iElement)
	{
		IAPItem pack = PTInAppPurchasing.GetIAPItem(m_aContentIDs[iElement - 1]);
		if (pack != null && pack.Type != ECurrencyType.Invalid)
		{
			return Text.Currency(pack.Value, pack.Type, true);
		}
		return string.Empty;
	}

	public void Unlock()
	{
		m_bUnlocked = true;
		m_bPurchased = false;
		m_dtUnlockTime = PTServerTime.GetDeviceDateTime();
	}

	public void SetPurchased()
	{
		m_bPurchased = true;
	}

	public bool GetExpiryTime(out DateTime dtExpiry)
	{
		dtExpiry = m_dtUnlockTime.AddHours(m_iDurationHours);
		return m_bUnlocked;
	}

	// Over: bought, or past its time (the main menu unlocks the first deal only while it isn't).
	public bool IsExpired()
	{
		DateTime dtExpiry;
		return GetExpiryTime(out dtExpiry) && (m_bPurchased || PTServerTime.GetDeviceDateTime() >= dtExpiry);
	}

	public bool IsAvailableToPurchase()
	{
		return m_bUnlocked && !m_bPurchased && !IsExpired();
	}

	private string GetSaveKey()
	{
		return "IAPDeal." + GameID;
	}

	public void Save()
	{
		GameData.SaveBool(GetSaveKey() + ".unlocked", m_bUnlocked);
		GameData.SaveBool(GetSaveKey() + ".purchased", m_bPurchased);
		GameData.SaveString(GetSaveKey() + ".unlockTime", m_dtUnlockTime.ToBinary().ToString());
	}

	public void Load()
	{
		m_bUnlocked = GameData.LoadBool(GetSaveKey() + ".unlocked", false);
		m_bPurchased = GameData.LoadBool(GetSaveKey() + ".purchased", false);
		long lTime;
		if (long.TryParse(GameData.LoadString(GetSaveKey() + ".unlockTime", null), out lTime))
		{
			m_dtUnlockTime = DateTime.FromBinary(lTime);
		}
	}

	public void ClearSave()
	{
		m_bUnlocked = false;
		m_bPurchased = false;
		m_dtUnlockTime = new DateTime(2000, 1, 1);
		Save();
	}
}
