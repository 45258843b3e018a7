/*
 * Wraps the Supersonic offer wall. Start records a static instance, reads from server settings
 * whether the wall is enabled, turns it off when there is no back-end user ID, and subscribes to
 * Supersonic events. A credit adds gold to the player, shows a modal message and saves game data;
 * the other handlers only log. TriggerOfferWall opens the wall with the logged-in user ID, and
 * OnDestroy unsubscribes through Disable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PTSupersonicOfferWall : MonoBehaviour
{
	private static PTSupersonicOfferWall m_instance = null;

	private bool m_bOfferWallActive;

	public bool Active
	{
		get
		{
			// Set only in Start; callers read it, but TriggerOfferWall does not check it.
			return this.m_bOfferWallActive;
		}
	}

	public static PTSupersonicOfferWall Instance
	{
		get
		{
			return PTSupersonicOfferWall.m_instance;
		}
	}

	private void Start()
	{
		PTSupersonicOfferWall.m_instance = this;
		this.m_bOfferWallActive = PTServerSettings.GetInstance().GetBool("OfferWall.Active", false);
		string strUserID = string.Empty;
		if (PTBackEnd.IsLoggedIn())
		{
			// Appending to the empty string gives the ID as a string; it stays empty when the user
			// is not logged in.
			strUserID += PTBackEnd.GetUserID();
		}
		if (strUserID == string.Empty)
		{
			this.m_bOfferWallActive = false;
		}
		this.Init();
	}

	public void Init()
	{
		// Each call adds the handlers again, so calling Init a second time without Disable
		// subscribes them twice.
		SupersonicEvents.onOWAdCreditedEvent += this.OWAdCredited;
		SupersonicEvents.onOWDidCloseEvent += this.OWDidClose;
		SupersonicEvents.onOWShowFailEvent += this.OWShowFail;
		SupersonicEvents.onOWShowSuccessEvent += this.OWShowSuccess;
		SupersonicEvents.onGetOWCreditsFailedEvent += this.OWGetCreditsFailed;
	}

	private void OnDestroy()
	{
		this.Disable();
	}

	public void Disable()
	{
		SupersonicEvents.onOWAdCreditedEvent -= this.OWAdCredited;
		SupersonicEvents.onOWDidCloseEvent -= this.OWDidClose;
		SupersonicEvents.onOWShowFailEvent -= this.OWShowFail;
		SupersonicEvents.onOWShowSuccessEvent -= this.OWShowSuccess;
		SupersonicEvents.onGetOWCreditsFailedEvent -= this.OWGetCreditsFailed;
	}

	private void OWAdCredited(Dictionary<string, object> creditsDictionary)
	{
		// If credits are missing or not positive, nothing is granted and only the log line runs.
		int credits = PTBackEndUtil.GetInt(creditsDictionary, "credits", 0);
		if (credits > 0)
		{
			GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Gold, credits, true);
			string title = Text.Get("STR_FREEGOLD").ToUpper();
			string text = Text.Get("STR_PURCHASE_SUCCEEDED") + " :GOLD: " + credits.ToString();
			UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup(title, text, true, true, null, null);
			UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
			// Saves right after adding the gold so the credit is kept.
			GameData.GetInstance().Save();
		}
		UnityEngine.Debug.Log("OWAdCredited");
	}

	private void OWAdCreditedFailedEvent(string error)
	{
		UnityEngine.Debug.Log("OWAdCreditedFailedEvent " + error);
	}

	private void OWShowFail(string error)
	{
		UnityEngine.Debug.Log("OWShowFail " + error);
	}

	private void OWShowSuccess()
	{
		UnityEngine.Debug.Log("OWShowSuccess ");
	}

	private void OWGetCreditsFailed(string error)
	{
		UnityEngine.Debug.Log("OWGetCreditsFailed " + error);
	}

	private void OWDidClose()
	{
		UnityEngine.Debug.Log("OWDidClose");
	}

	public void TriggerOfferWall()
	{
		// Marks the front end as going to a third-party screen before the wall opens.
		FrontEnd.s_ReturningFromThirdParty = true;
		UnityEngine.Debug.Log("TRIGGER OFFER WALL");
		string strUserID = string.Empty;
		if (PTBackEnd.IsLoggedIn())
		{
			strUserID += PTBackEnd.GetUserID();
		}
		// Without a user ID the wall is not shown; only the empty ID is logged.
		if (!PTBackEnd.IsLoggedIn() || strUserID == string.Empty)
		{
			UnityEngine.Debug.Log("Supersonic Player ID: " + strUserID);
		}
		else
		{
			// Asks Supersonic for client-side credit callbacks, which arrive through OWAdCredited.
			Dictionary<string, object> extraParameters = new Dictionary<string, object>
			{
				{
					"useClientSideCallbacks",
					"true"
				}
			};
			UnityEngine.Debug.Log("SupersonicShowOfferWall");
			Supersonic.showOfferWall("YOUR_SUPERSONIC_APP_KEY", strUserID, extraParameters);
		}
		UnityEngine.Debug.Log("Supersonic Got Here");
	}
}
