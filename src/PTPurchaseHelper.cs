/*
 * Purchase starts a store purchase with PurchaseEnded as its callback, or shows a store error
 * dialog when purchasing is off or the request is refused. PurchaseEnded records a success in
 * GameData and saves at once, shows a dialog on failure and ignores cancels.
 */
using UnityEngine;

// The screens' way to buy a store product and to offer more currency when the player is short.
public class PTPurchaseHelper
{
	public static bool Purchase(string strGameID)
	{
		if (PTInAppPurchasing.CanPurchase() && PTInAppPurchasing.PurchaseProduct(strGameID, PurchaseEnded))
		{
			return true;
		}
		// If the network is reachable, the store itself is blamed; otherwise the message says the
		// network is unavailable.
		ShowMessage(Text.Get("STR_STOREERROR").ToUpper(), Text.Get(PTInternet.IsConnected() ? "STR_COULDNT_CONNECT" : "STR_NETWORKUNAVAILABLE_APPSTORE"));
		return false;
	}

	// On success strMessage is the GameID that was bought.
	private static void PurchaseEnded(EPurchaseResult result, string strMessage)
	{
		switch (result)
		{
			case EPurchaseResult.Succeeded:
			{
				IAPDealItem deal = PTInAppPurchasing.GetIAPItem(strMessage) as IAPDealItem;
				if (deal != null)
				{
					deal.SetPurchased();
				}
				GameData.GetInstance().PurchaseMade(strMessage, false);
				GameData.GetInstance().Save();
				if (UIScreenManager.GetInstance().IsModalDialogActive())
				{
					// Closes whichever modal dialog was open when the purchase ended.
					UIScreenManager.GetInstance().ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);
				}
			}
			break;

			case EPurchaseResult.Failed:
				ShowMessage(Text.Get("STR_PURCHASEFAILEDTITLE").ToUpper(), Text.Get("STR_PURCHASEFAILEDMESSAGE"));
			break;

			case EPurchaseResult.Cancelled:
			break;
		}
	}

	private static void ShowMessage(string strTitle, string strBody)
	{
		UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(strTitle, strBody, true, false, null, null);
		UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
	}

	public static void NotEnoughPrompt(ECurrencyType eCurrency, int iCost)
	{
		int iShortfall = iCost - GameData.GetInstance().GetPlayerData().GetCurrentCurrency(eCurrency);
		// The amount offered is at least 1: with a cost of 100 and 60 held it asks for 40; with
		// 150 held, the -50 becomes 1.
		UIScreen_Dialog_GetMoreCurrency.GetInstance().Show(eCurrency, Mathf.Max(iShortfall, 1));
	}
}
