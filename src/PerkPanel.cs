/*
 * Shows one perk in the perk selection dialog. Init loads the perk's data into the label, icon,
 * price and quantity. Refresh shows the select, deselect or not-allowed controls and the upgrade
 * bar. The button handlers change the selection and then refresh the whole dialog. The shared perk
 * data's selectable count caps how many perks can be selected.
 */
using UnityEngine;
public class PerkPanel : MonoBehaviour
{
	public UILabel NameLabel;
	public UISprite Icon;
	public UICurrencyValue Price;
	public UILabel Quantity;
	public GameObject SelectButton;
	public GameObject DeselectButton;
	public GameObject NotAllowedPanel;
	public UISegmentedProgressBar m_UpgradesBar;
	
	GameDataPerk m_Perk;
	bool m_bPerkAllowed;
	
	public void Init(EPerk ePerk)
	{
		m_Perk = GameData.GetInstance().GetPerkData().GetPerk(ePerk);
		NameLabel.text = m_Perk.GetName().ToUpper();
		Icon.spriteName = m_Perk.GetIconName();
		Price.SetValue(ECurrencyType.Cash, m_Perk.GetPrice());
		int iCount = m_Perk.GetInitialQuantity();
		Quantity.text = "x" + iCount;
		// Whether the perk is allowed is read only here; Refresh reuses this cached value.
		m_bPerkAllowed = m_Perk.IsAllowed();
		Refresh();
	}
	
	void Update()
	{
	}
	
	public void Refresh()
	{
		bool bSelected = m_Perk.IsSelected();
		if(!m_bPerkAllowed)
		{
			NGUITools.SetActive(Quantity.gameObject, false);
			NGUITools.SetActive(NotAllowedPanel, true);
			NGUITools.SetActive(DeselectButton, false);
			NGUITools.SetActive(SelectButton, false);
		}
		else
		{
			NGUITools.SetActive(Quantity.gameObject, true);
			NGUITools.SetActive(NotAllowedPanel, false);
			NGUITools.SetActive(DeselectButton, bSelected);
			NGUITools.SetActive(SelectButton, !bSelected);
		}
		
		bool bAtMax = GameData.GetInstance().GetPerkData().GetNumSelected() >= GameData.GetInstance().GetPerkData().GetNumSelectable();
		// A perk that is already selected keeps Select enabled at the cap. For example, with 2 of
		// 2 selected, only the unselected panels get a disabled Select button.
		bool bSelectable = (bSelected || !bAtMax) && m_bPerkAllowed;
		SelectButton.GetComponent<UIScreenButton>().isEnabled = bSelectable;
		
		// upgrades
		m_UpgradesBar.numSegments = m_Perk.GetStoreItem().GetNumLevels();
		
		if ( m_Perk.GetStoreItem().IsAwaitingDelivery() )
		{
			// show the future upgrade segment and leave it pulsing as a teaser
			m_UpgradesBar.fillAmount = m_Perk.GetStoreItem().GetCurrentLevel() + 1;
			m_UpgradesBar.focusLastLitSegment = true;
		}
		else
		{
			m_UpgradesBar.fillAmount = m_Perk.GetStoreItem().GetCurrentLevel();
			m_UpgradesBar.focusLastLitSegment = false;
		}
		
		m_UpgradesBar.focusTint = UIScreen.GetGreenUpgradeSegmentPulse();
	}
	
	public void SelectButtonPressed()
	{
		bool bSelected = m_Perk.IsSelected();
		// The cap is checked again here, so a press cannot push the selection past the selectable
		// count.
		if (!bSelected && GameData.GetInstance().GetPerkData().GetNumSelected() < GameData.GetInstance().GetPerkData().GetNumSelectable())
		{
			bSelected = true;
			m_Perk.SetSelected(true);
			// The whole dialog is refreshed so every panel re-checks the cap against the new
			// count.
			UIScreen_Dialog_PerkSelect.GetInstance().Refresh();
		}
	}
	
	public void DeselectButtonPressed()
	{
		bool bSelected = m_Perk.IsSelected();
		// Deselecting does nothing unless the perk is currently selected.
		if (bSelected)
		{
			m_Perk.SetSelected(false);
			UIScreen_Dialog_PerkSelect.GetInstance().Refresh();
		}
	}
}
