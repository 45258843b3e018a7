/*
 * Drives a weapon-mods button on the front end. It shows the selected or default box sprite, and
 * it lights the glow only when the button is not selected and the player holds mod points. It also
 * writes the selected weapon's total mod points into the count label.
 */
using UnityEngine;

public class FrontEndWeaponModsButton : MonoBehaviour
{
	private const string c_DefaultButtonBoxSprite = "PurpleButtonBox";
	private const string c_SelectedButtonBoxSprite = "PurpleSelectedButton";
	private const string c_DisabledButtonBoxSprite = "PurpleCurrencyButton";
	private const string c_OrangeTextCol = "[FAA314]";

	public UILabel 					m_ModButtonLabel;
	public UILabel 					m_ModCountLabel;
	public UISprite					m_ModButtonBox;
	public UISprite					m_ModCountBox;
	public GameObject				m_Glow;

	void Awake ()
	{
	}

	public void Refresh(bool bIsSelected)
	{
		bool bUpgradeAvail = !bIsSelected && GameData.GetInstance().GetPlayerData().GetCurrentCurrency(ECurrencyType.ModPoints) > 0;
		NGUITools.SetActive(m_Glow, bUpgradeAvail);

		m_ModButtonBox.spriteName = bIsSelected ? c_SelectedButtonBoxSprite : c_DefaultButtonBoxSprite;

		GameDataStoreWeaponItem weapon = UIScreen_WeaponDetails.GetInstance().GetSelectedWeapon();
		// With no selected weapon, the count label keeps whatever text it had before.
		if(weapon != null)
		{
			int iCount = weapon.GetTotalModPoints();

			// The count picks one of three strings: none, one, or a template that takes the number
			// (for example 4 gives the N-points text with 4 filled in).
			if(iCount == 0)
			{
				m_ModCountLabel.text = Text.Get("STR_WEAPONMOD_NOPOINTS");
			}
			else if(iCount == 1)
			{
				m_ModCountLabel.text = Text.Get("STR_WEAPONMOD_1POINT");
			}
			else
			{
				m_ModCountLabel.text = string.Format(Text.Get("STR_WEAPONMOD_NPOINTS"), iCount);
			}
		}
	}
}
