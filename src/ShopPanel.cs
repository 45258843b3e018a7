/*
 * Configures one shop tile in one of several roles: purchase item, action button, screen-switch
 * button, Facebook tile or video-advert tile. Each Set* method fills the labels and then picks the
 * main graphic: a prefab loaded from Resources by the texture name plus m_PostFix, instantiated
 * once under the image button's parent, or else a plain texture of that name. Button handlers
 * later act on what the setters stored: m_NextScreen for GetMorePressed and m_GameIAPID for
 * PurchasePressed. Update keeps Facebook and advert tiles current each frame. A static flag shared
 * by all panels gates the one-gold advert reward.
 */
using UnityEngine;


public class ShopPanel : MonoBehaviour
{
	// Components 
	public UITexture m_Sprite;
	public UILabel 		m_Title;
	public UILabel 		m_Number;
	public UILabel 		m_Price;
	public GameObject	m_MainButton;
	public Transform	m_ImageButton;
	public GameObject	m_RoundSticker;
	public UILabel		m_StickerPercentage;
	public GameObject	m_Ribbon;
	public UILabel		m_RibbonLabel;
	public GameObject 	m_ItemPrefab;
	public GameObject	m_ItemGameObject;
    /// <summary>
    /// Appended to the texture name to find a prefab; for example, texture "Gold_0" loads prefab
    /// "Gold_0_obj" before falling back to a plain texture.
    /// </summary>
    public string m_PostFix = "_obj";

    /// <summary>
    /// "OfferWall" is a sentinel here; any other non-empty value is a screen name for
    /// GetMorePressed.
    /// </summary>
    string	m_NextScreen;
	string	m_GameIAPID;

	// FB 
	public GameObject	m_InviteFriends;
	public GameObject	m_LoginFacebook;
	public GameObject	m_SingleBuy;
	
	// Panel States
	protected bool	m_bFBStuffActive;
	protected bool	m_bAdStuffActive;

    #region ADVERT OFFER HANDLING
    // static because screen might get destroyed by addMob advert screen switch
    static private bool s_bVideoPlayingNotEnded = false;
    #endregion

    /// <summary>
    /// Wires the image button's click to strFunctionName and marks the tile as an offer-wall entry,
    /// so GetMorePressed opens the offer wall.
    /// </summary>
    public virtual void SetAsActionButton(string strTitle, string strTexture, string strFunctionName)
	{
		if (m_Title != null)
		{
			m_Title.text = strTitle;
		}
        // The prefab is loaded only when none is assigned, so one set in the inspector or by an
        // earlier call is kept.
        if (strTexture != null && m_ItemPrefab == null)
        {
            m_ItemPrefab = Resources.Load(strTexture + m_PostFix) as GameObject;
        }
        if (m_ItemPrefab != null)
        {
            SetMainGraphicFromPrefab(null, null);
        }
        else
        {
            // Fallback when no prefab exists; if the texture is missing too, the sprite is left as
            // it was.
            Texture tex = Resources.Load(strTexture) as Texture;
            if (tex != null)
            {
                m_Sprite.enabled = true;
                m_Sprite.mainTexture = tex;
            }
        }
       
		m_NextScreen = "OfferWall";

		m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickFunctionName = strFunctionName;
	}
	
	/// <summary>
	/// A null strNumber hides the count label, and a null strPercentage or strRibbonText hides the
	/// sticker or ribbon. The shop screen passes the product id as both strTexture and
	/// strGameIAPID.
	/// </summary>
	public virtual void SetAsPurchaseItem(string strTitle, string strNumber, string strCost, string strTexture, string strGameIAPID, string strPercentage = null, string strRibbonText = null)
	{
		if (m_Title != null && strTitle != null)
		{
			m_Title.text = strTitle;
		}
		if (m_Number != null)
		{
			if (strNumber != null)
			{
				m_Number.text = strNumber;
			}
			else
			{
				m_Number.gameObject.SetActive(false);
			}
		}
		if (m_Price != null)
		{
			m_Price.text = strCost;
            m_Price.enabled = true;
		}

		if(m_RoundSticker != null)
		{
			//Check the Texts aren't null
			if(m_StickerPercentage != null && strPercentage != null )
			{
				m_RoundSticker.SetActive(true);
				m_StickerPercentage.text = strPercentage;
			}
			else
			{
				m_RoundSticker.SetActive(false);
			}
		}
		
		if (m_Ribbon != null)
		{
			//Check the Texts aren't null
			if( m_RibbonLabel != null && strRibbonText != null)
			{
				m_Ribbon.SetActive(true);
				m_RibbonLabel.text = strRibbonText;
			}
			else
			{
				m_Ribbon.SetActive(false);
			}
		}

		if (strTexture != null && m_ItemPrefab == null)
		{
            m_ItemPrefab = Resources.Load(strTexture + m_PostFix) as GameObject;
        }

        if (m_ItemPrefab != null)
		{
            // Ribbon and sticker text are passed on so a prefab override can take them over from
            // the panel's own ribbon and sticker set above.
            SetMainGraphicFromPrefab(strRibbonText, strPercentage);
		}
		else
		{
			Texture tex = Resources.Load(strTexture) as Texture;
			if (tex != null)
			{
				m_Sprite.enabled = true;
				m_Sprite.mainTexture = tex;
			}
		}


            
		// Used later by PurchasePressed.
		m_GameIAPID = strGameIAPID;

	}

	/// <summary>
	/// Hides the flat sprite and shows the prefab in its place. A ShopPanelAssetOveride on the
	/// instance takes the ribbon or sticker only when its override flag is set and the text is
	/// non-empty, and otherwise hides its own copy.
	/// </summary>
	void SetMainGraphicFromPrefab(string strRibbonText, string strStickerText)
	{

		Transform parent = m_Sprite.transform.parent;
		
		if( m_ItemPrefab != null && parent != null)
		{
			m_Sprite.enabled = false;

			//Create Gameobject from prefab and parent onto Image button
			if(m_ItemGameObject == null)
			{
				//No need to destry this as whole shop panel will destry it
				m_ItemGameObject = (GameObject)Instantiate(m_ItemPrefab, parent.position, Quaternion.identity);
				
				m_ItemGameObject.transform.parent = parent;
				// Local position and scale are reset after parenting so the item sits at the
				// button's origin at its own size, whatever the parent's world transform is.
				m_ItemGameObject.transform.localPosition = Vector3.zero;
				m_ItemGameObject.transform.localScale = Vector3.one;
			}
			
			ShopPanelAssetOveride asset = m_ItemGameObject.GetComponent<ShopPanelAssetOveride>();
			
			if(asset != null)
			{
				//Push the prefabs paranets that need to animate on button press
				asset.SetButtonAnimationIgnoreListParent(parent.parent);//This would be button

				if(asset.m_OverideRibbon && string.IsNullOrEmpty(strRibbonText) == false)
				{
					//Disable the default ribbon
					if(m_Ribbon != null && m_RibbonLabel != null)
					{
						m_Ribbon.SetActive(false);

						m_RibbonLabel.text = string.Empty;
						m_RibbonLabel.enabled = false;
					}
					
					asset.SetRibbonLabelText(strRibbonText);
				}
				else
				{
					asset.ShowRibbon(false);
				}
				
				if(asset.m_OverideSticker && string.IsNullOrEmpty(strStickerText) == false)
				{
					//Disable the default sticker
					if(m_RoundSticker != null && m_StickerPercentage != null)
					{
						m_RoundSticker.SetActive(false);
						
						m_StickerPercentage.text = string.Empty;
						m_StickerPercentage.enabled = false;
					}
					
					asset.SetStickerPercentageText(strStickerText);
				}
				else
				{
					asset.ShowSticker(false);
				}
			}

		}
	}
	
	/// <summary>
	/// Same graphic selection as the other setters; the stored screen name is opened by
	/// GetMorePressed.
	/// </summary>
	public virtual void SetAsNewScreenButton(string strTitle, string strTexture, string strNextScreen)
	{
		if (m_Title != null)
		{
			m_Title.text = strTitle;
		}
      
        if (strTexture != null && m_ItemPrefab == null)
        {
            m_ItemPrefab = Resources.Load(strTexture + m_PostFix) as GameObject;
        }

        if (m_ItemPrefab != null)
        {
            SetMainGraphicFromPrefab(null, null);
        }
        else
        {
            Texture tex = Resources.Load(strTexture) as Texture;
            if (tex != null)
            {
                m_Sprite.enabled = true;
                m_Sprite.mainTexture = tex;
            }
        }
        m_NextScreen = strNextScreen;
	}
	
	// Call from animation
	public void GetMorePressed()
	{
		// A screen name opens that screen, and "OfferWall" triggers the offer wall. An empty value
		// does nothing.
		if (m_NextScreen != string.Empty && m_NextScreen!="OfferWall")
		{
			UIScreenManager.GetInstance().ActivateScreen(m_NextScreen, EUIScreenActivate.Normal);
		}
        else if (m_NextScreen == "OfferWall") 
        {
            // supersonic instead of tapjoy netlwork screen
            PTSupersonicOfferWall.Instance.TriggerOfferWall();
        }
	}
	
	public virtual void PurchasePressed()
	{
        // Starts the store purchase for the id saved by SetAsPurchaseItem.
        PTPurchaseHelper.Purchase( m_GameIAPID );
	}

    public void WatchPressed()
	{
		// Does nothing if no advert is ready. Otherwise the handler is subscribed and the reward
		// flag set before the advert is shown, so the finish callback finds both in place.
		if (Vungle.isAdvertAvailable())
		{
			Vungle.onAdViewedEvent += AdvertFinished;

            SoundManager.MuteTune();
            s_bVideoPlayingNotEnded = true;
            Vungle.displayAdvert(false);
		}
	}

	public void TriggerOfferWall()
	{
        PTSupersonicOfferWall.Instance.TriggerOfferWall();
        
    }

    public virtual void Exit()
    {
        // Swaps the main texture back to a placeholder image.
        m_Sprite.mainTexture = Resources.Load("CurrencyShopPlaceholder") as Texture;
    }

    public void SetFBStuffActive()
    {
        m_bFBStuffActive = true;
        m_bAdStuffActive = false;
        m_Number.gameObject.SetActive(false);
        // Sets the invite button's label from the localised format string with 1 as its value.
        SceneUtil.FindChildGameObject( m_InviteFriends, "Label", true).GetComponent<UILabel>().text = string.Format(Text.Get("STR_VIDEOADVERT_INVITEFORGOLD"), 1);
        m_SingleBuy.SetActive(false);
    }

    public void SetAdStuffActive()
    {
        m_bAdStuffActive = true;
        m_bFBStuffActive = false;
        m_Number.gameObject.SetActive( false );
        // Gives the image button the same click handler as the main button.
        m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickFunctionName = m_MainButton.GetComponent<UIScreenButton>().onClickFunctionName;
    }
    
    #region ADVERT MESSAGE FORMAT

    /// <summary>
    /// Unmutes music and unsubscribes first. It awards 1 gold only if the static flag is still set
    /// and the whole advert was watched. Clearing the flag means a second callback for the same
    /// advert only logs and awards nothing.
    /// </summary>
    void AdvertFinished( double timeWatched, double totalDuration )
    {
        SoundManager.UnMuteTune();

        Vungle.onAdViewedEvent -= AdvertFinished;
        if ( s_bVideoPlayingNotEnded == true )
        {
            if ( timeWatched >= totalDuration )
            {
                s_bVideoPlayingNotEnded = false;
                GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Gold, 1, true); 

                string title = Text.Get("STR_VIDEOADVERT_GOLDUP").ToUpper();
                string message = string.Format(Text.Get("STR_VIDEOADVERT_GAINEDGOLD"), 1);
                
                UIScreen_Dialog_MessageBoxMedium.GetInstance().Setup( title, message, true, true, null, null);
                UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxMedium", EUIScreenActivate.ActivateModalDialog);
                // Saves after the currency change and after the dialog is set up.
                GameData.GetInstance().Save();
            }
        } else
        {
            Debug.Log("ERROR Vungle overawarding detected and skipped!"); 
        }
    }
    #endregion
	
	// Update is called once per frame
	public virtual void Update()
	{
        // Each frame, shows either the invite or the login button depending on login state. It
        // also points the image button's click function and target at whichever one is visible.
        if (m_bFBStuffActive)
        {
            bool bIsLoggedIn = PTFacebook.IsLoggedIn();

            if (m_InviteFriends != null)
            {
                m_InviteFriends.SetActive(bIsLoggedIn);
                if (bIsLoggedIn)
                {
                    m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickFunctionName = m_InviteFriends.GetComponent<UIScreenButton>().onClickFunctionName;
                    m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickTarget = m_InviteFriends.GetComponent<UIScreenButton>().onClickTarget;
                }
            }
            if (m_LoginFacebook != null)
            {
                m_LoginFacebook.SetActive(!bIsLoggedIn);
                if (!bIsLoggedIn)
                {
                    m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickFunctionName = m_LoginFacebook.GetComponent<UIScreenButton>().onClickFunctionName;
                    m_Sprite.transform.parent.GetComponent<UIScreenButton>().onClickTarget = m_LoginFacebook.GetComponent<UIScreenButton>().onClickTarget;
                }
            }
        }


        if (m_bAdStuffActive)
        {
            // Refreshes the price label every frame to show whether an advert is ready to watch.
            if (Vungle.isAdvertAvailable())
            {
                m_Price.text = string.Format(Text.Get("STR_VIDEOADVERT_WATCHFORGOLD"), 1);
            }
            else
            {
                m_Price.text = Text.Get("STR_VIDEOADVERT_NOTREADY");
            }
        }
    }
}
