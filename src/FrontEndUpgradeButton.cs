/*
 * A Unity component that draws one upgrade item on the weapon details screen: its button label,
 * box sprite and enabled state, plus either a segmented level bar or a delivery countdown.
 * SetUpgrade assigns the item, and Refresh redraws everything from that item and from the screen's
 * currently selected upgrade. While a delivery is pending, Update keeps calling Refresh and asks
 * the screen to rebuild its layout once the delivery ends. Presses are passed on to the screen
 * together with the item.
 */
using UnityEngine;

public class FrontEndUpgradeButton : MonoBehaviour
{
	private const string c_DefaultButtonBoxSprite = "PurpleButtonBox";
	private const string c_SelectedButtonBoxSprite = "PurpleSelectedButton";
	private const string c_DisabledButtonBoxSprite = "PurpleCurrencyButton";
	private const string c_OrangeTextCol = "[FAA314]";

	public UISegmentedProgressBar 	m_UpgradeBar;
	public UISprite  				m_UpgradeBarBG;
	public GameObject 				m_UpgradeBarPanel;
	public GameObject 				m_DeliveryBarPanel;
	public UILabel 					m_DeliveryTimer;
	public UIScreenButton			m_Button;
	public UISprite					m_ButtonBox;
	public UILabel					m_ButtonText;
	public string					m_strTextIDNormal;
	public string					m_strTextIDMaxed;

	private GameDataStoreUpgradeItem m_Upgrade;

	/// <summary>
	/// Set only by Refresh; Update polls only while this is true.
	/// </summary>
	private bool				m_bAwaitingDelivery;
	private Color				m_DefaultBarBGCol;
	private Color				m_SelectedBarBGCol = Color.white;

	void Awake ()
	{
		// Keeps the editor colour so Refresh can restore it after the selected colour has been
		// applied.
		m_DefaultBarBGCol = m_UpgradeBarBG.color;
	}
	
	public void SetUpgrade(GameDataStoreUpgradeItem upgrade)
	{
		m_Upgrade = upgrade;
	}

	public void Update()
	{
		if(m_bAwaitingDelivery && m_Upgrade != null)
		{
			Refresh();

			// Refresh has just cleared m_bAwaitingDelivery, so later frames skip this block and
			// the layout is rebuilt once per finished delivery.
			if(!m_Upgrade.IsAwaitingDelivery())
			{
				// refresh layout
				UIScreen_WeaponDetails.GetInstance().RefreshLayout();
			}
		}
	}

	public void Refresh()
	{
		if(m_Upgrade == null)
		{
			m_ButtonText.text = "(NOT FOUND)";
			m_Button.isEnabled = false;
			m_UpgradeBarBG.color = m_DefaultBarBGCol;
			m_ButtonBox.spriteName = c_DefaultButtonBoxSprite;
			m_UpgradeBar.numSegments = 1;
			m_UpgradeBar.fillAmount = 0;
			m_bAwaitingDelivery = false;
			m_UpgradeBarPanel.SetActive(true);
			m_DeliveryBarPanel.SetActive(false);
		}
		else
		{
			// The delivery is checked if either the cached flag or the item says one is pending,
			// and the flag is then resynced from the item.
			if(m_bAwaitingDelivery || m_Upgrade.IsAwaitingDelivery())
			{
				m_Upgrade.CheckIfDelivered();
				m_bAwaitingDelivery = m_Upgrade.IsAwaitingDelivery();
			}
			
			bool bSelected = UIScreen_WeaponDetails.GetInstance().GetSelectedUpgrade() == m_Upgrade;
			bool bMaxed = m_Upgrade.GetCurrentLevel() >= m_Upgrade.GetNumLevels();
			bool bDelivery = m_Upgrade.IsAwaitingDelivery();

			m_UpgradeBarPanel.SetActive(!bDelivery);
			m_DeliveryBarPanel.SetActive(bDelivery);



			m_ButtonText.text = bMaxed ? Text.Get(m_strTextIDMaxed) : Text.Get(m_strTextIDNormal);
			m_UpgradeBarBG.color = bSelected ? m_SelectedBarBGCol : m_DefaultBarBGCol;
			// A maxed upgrade always shows the disabled sprite, even when it is selected.
			m_ButtonBox.spriteName = bMaxed ? c_DisabledButtonBoxSprite : (bSelected ? c_SelectedButtonBoxSprite : c_DefaultButtonBoxSprite);
			m_Button.isEnabled = !bMaxed;

			// set up progress bar
			m_UpgradeBar.numSegments = m_Upgrade.GetNumLevels();

			if(bDelivery)
			{
				m_DeliveryTimer.text = m_Upgrade.GetDeliveryTimerText();
				m_UpgradeBar.focusLastLitSegment = false;
				m_UpgradeBar.fillAmount = m_Upgrade.GetCurrentLevel();
			}
			else
			{
				// A selected upgrade that is not maxed previews its next level; for example, level
				// 2 of 5 fills 3 segments and focuses the last lit one. During delivery the bar
				// shows only the current level.
				bool bPreview = bSelected && !bMaxed;
				m_UpgradeBar.focusLastLitSegment = bPreview;
				m_UpgradeBar.fillAmount = m_Upgrade.GetCurrentLevel() + (m_UpgradeBar.focusLastLitSegment ? 1 : 0);
			}
		}
	}

	public void UpgradeButtonPressed()
	{
		UIScreen_WeaponDetails.GetInstance().UpgradeButtonPressed(m_Upgrade);
	}

	public GameDataStoreUpgradeItem GetUpgrade()
	{
		return m_Upgrade;
	}
}
