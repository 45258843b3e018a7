using System;
using UnityEngine;

/// <summary>
/// Similar to The standard shop panel, this takes in an IAPDealItem and displays it.
/// </summary>
public class ShopDealPanel : ShopPanel
{
    public UITexture m_DealSprite;		///< The sprite that represents this deal
    public UILabel m_Deal1Element4;		///< The first deal element label
    public UILabel m_Deal1Element5;		///< The second deal element label
	public UILabel m_Deal2Element5;		///< The fourth deal element label
	public UILabel m_Deal3Element5;		///< The fifth deal element label
    public UILabel m_ExpiryTimeLabel;   ///< Text label that specifies when the deal ends
    public UILabel m_DealPrice;         ///< The text label that holds the deal price
    public GameObject m_DealElements;   ///< This sets the visiblity of the deal elements
    public GameObject m_StandardElements;	///< This sets the visiblity of the action button elements

	protected IAPDealItem m_Item = null;		///< Reference Asset

    // method for implying this is a shop item
    public void SetAsDeal(string strDealID, IAPDealItem item)
    {
        if (m_DealElements != null)
        {
            m_DealElements.SetActive(true);
        }

        if (m_StandardElements != null)
        {
            m_StandardElements.SetActive(false);
        }

		m_Item = item;

		// Cleanup also nulls m_ItemPrefab, so the prefab is always looked up again for the new
		// deal ID.
		CleanUpMainGraphic();

		if(strDealID != null && m_ItemPrefab == null)
		{
			//find the prefab
			string prefabFilePath = strDealID + m_PostFix;
			// The resource path is the deal ID plus m_PostFix. If nothing loads, the deal ID alone
			// is tried as a texture.
			m_ItemPrefab = Resources.Load(prefabFilePath) as GameObject;
		}

		if(m_ItemPrefab != null)
		{
			// Element texts 4 and 5 are shown as the coin and gold rewards.
			SetMainGraphicFromPrefab(item.GetElementText(4),item.GetElementText(5));
		}
		else
		{
			Texture newTexture= Resources.Load(strDealID) as Texture;
			// If no texture is found, the sprite keeps whatever texture it already had.
			if(newTexture != null)
			{
				m_DealSprite.mainTexture = newTexture;
			}
		}

		UpdateExpiryTime();
    }

	//Creates the prefab of a specific shop asset passed in and sets its rewards
	private void SetMainGraphicFromPrefab(string strCoinReward, string strGoldReward, bool Button = false)
	{
		if (m_ImageButton == null)
		{
			// The deal sprite's parent is cached as the anchor for the instantiated prefab.
			m_ImageButton = m_DealSprite.transform.parent;
		}

		if (m_ItemPrefab != null && m_ImageButton != null)
		{
			//Turn off the placeholder sprite.
			m_Sprite.enabled = false;
			
			// Unity reports a destroyed object as null, so an instance removed by
			// CleanUpMainGraphic is created again here.
			if (m_ItemGameObject == null)
			{
				//Instantiate the prefab
				m_ItemGameObject = (GameObject)GameObject.Instantiate(m_ItemPrefab, m_ImageButton.position, Quaternion.identity);
				m_ItemGameObject.transform.parent = m_ImageButton;
				//Sets the prefab to the same local scale as the parent - without this the prefab is often drawn beneath other elements.
				m_ItemGameObject.transform.localScale = Vector3.one;
			}

			//Then set the coins and gold rewards.
			ShopPanelAssetOveride rewardControl = m_ItemGameObject.GetComponent<ShopPanelAssetOveride>();
			if (rewardControl != null)
			{
				rewardControl.SetCoinReward(strCoinReward);
				rewardControl.SetGoldReward(strGoldReward);
				//set the button animation ignore list parent
				rewardControl.SetButtonAnimationIgnoreListParent(m_ImageButton);
			}
		}
	}

	//This called to ensure that the old prefab instance and references to it are removed
	private void CleanUpMainGraphic()
	{
		if (m_ItemPrefab != null){
			m_ItemPrefab = null;
		}
		if (m_ItemGameObject != null){
			// Objects created by the override are destroyed first. DestroyImmediate removes the
			// instance before a replacement can be made in the same call.
			if(m_ItemGameObject.GetComponent<ShopPanelAssetOveride>()!=null){
				m_ItemGameObject.GetComponent<ShopPanelAssetOveride>().DestroyAllCreated();
			}
			DestroyImmediate(m_ItemGameObject);
		}
	}

	// unity intrinsic update function
	public override void Update()
    {
        // Runs every frame so the countdown and price stay current.
        UpdateExpiryTime();
        UpdatePrice();
	}
 
	// updates the expiry time of this deal
	private void UpdateExpiryTime()
	{
		// With no item, or once it can't be bought, the countdown shows red dashes and the price
		// is hidden.
		if (m_Item == null || !m_Item.IsAvailableToPurchase())
        {
			if(m_ExpiryTimeLabel != null)
			{
				m_ExpiryTimeLabel.text = Text.Red() + "--:--:--";

				// hide the price
				if (m_Price)
                {
					m_Price.enabled = false;
				}
			}
		}
        else
        {
			System.DateTime expiryTime;
            // This will only be successful if the object has been set as a deal
			m_Item.GetExpiryTime(out expiryTime);

			System.TimeSpan timeTilExpiry = expiryTime - PTServerTime.GetDeviceDateTime();
			if(m_ExpiryTimeLabel != null)
			{
                string colorStr = Text.Green();
				// Under six hours left turns red, and this includes negative spans after expiry.
				if(timeTilExpiry.TotalHours < 6)
                {
                    colorStr = Text.Red();
                }
				// Hours is the 0-23 component, so 30 hours left shows as 06:00:00.
				m_ExpiryTimeLabel.text = colorStr + string.Format("{0:D2}:{1:D2}:{2:D2}",timeTilExpiry.Hours,timeTilExpiry.Minutes,timeTilExpiry.Seconds);
			}
		}
	}
 
	void UpdatePrice()
    {
		if(m_Item != null && m_DealPrice != null)
		{
			// Only the format is upper-cased. The price fills its first placeholder unchanged.
			string priceFormat = Text.Get("STR_DEALOFFER").ToUpper();
			string priceStr = PTInAppPurchasing.GetProductFormattedPrice(m_Item.GameID);

			m_DealPrice.text = string.Format(priceFormat,priceStr);
		}
	}
 
	// overrides the behaviour when the deals panel is selected
	public override void PurchasePressed()
    {
		// Availability is checked again at press time, since the deal may have lapsed while shown.
		if(m_Item != null && m_Item.IsAvailableToPurchase())
		{
			PTPurchaseHelper.Purchase(m_Item.GameID);
		}
	}
	
	public override void SetAsActionButton(string strTitle, string strTexture, string strFunctionName)
	{
		//make sure that deal elements are hidden
		if (m_DealElements != null)
		{
			m_DealElements.SetActive(false);
		}
		
		//make sure that the normal elements are visible
		if (m_StandardElements != null)
		{
			m_StandardElements.SetActive(true);
		}
		
		//Removes the old image if it was in use
		CleanUpMainGraphic();
		
		base.SetAsActionButton(strTitle, strTexture, strFunctionName);
	}
	
	public override void SetAsNewScreenButton(string strTitle, string strTexture, string strNextScreen)
	{
		if (m_DealElements != null)
		{
			m_DealElements.SetActive(false);
		}
		
		//make sure that the normal elements are visible
		if (m_StandardElements != null)
		{
			m_StandardElements.SetActive(true);
		}
		//Removes the old image if it was in use
		CleanUpMainGraphic();
		
		base.SetAsNewScreenButton(strTitle, strTexture, strNextScreen);
	}
	
	//This is important because the shop panel is poolable !!!
	public override void Exit()
	{
		base.Exit();
		// Reset for pooling: restores the placeholder texture and destroys the deal instance, so a
		// reused panel shows no stale deal.
		m_DealSprite.mainTexture 	= Resources.Load("CurrencyShopPlaceholder") as Texture;
		CleanUpMainGraphic();
	}
}
