using System.Collections.Generic;
using UnityEngine;

// The weapon select: one button per store weapon, by class and then tier (WeaponEntryOrder), each named by the weapon's
// id so that a tap reaches ButtonPressed with it. An owned weapon opens its details; one not owned its preview, and from
// there its purchase. A weapon bought and on its way shows its delivery timer.
public class UIScreen_WeaponSelect : UIScreen
{
	private const int c_iPriorityPerClass = 100;

	public UIGrid			m_Grid;
	public UIScreenButton	m_WeaponButtonTemplate;

	private List<WeaponEntry>	m_Entries = new List<WeaponEntry>();
	private List<UILabel>		m_WeaponLabels = new List<UILabel>();

	public override void Init()
	{
		NGUITools.SetActive(m_WeaponButtonTemplate.gameObject, false);
	}

	public override void Enter()
	{
		if (m_Entries.Count > 0)
		{
			return;
		}

		foreach (GameDataStoreWeaponItem weapon in GameData.GetInstance().GetStoreData().GetWeapons())
		{
			m_Entries.Add(new WeaponEntry(weapon, weapon.GetTier(), (int)weapon.GetWeaponClass() * c_iPriorityPerClass + weapon.GetTier()));
		}
		m_Entries.Sort(new WeaponEntryOrder());

		foreach (WeaponEntry entry in m_Entries)
		{
			GameObject button = Instantiate(m_WeaponButtonTemplate.gameObject) as GameObject;
			button.name = entry.m_storeItem.GetID();
			button.transform.parent = m_Grid.transform;
			button.transform.localScale = Vector3.one;
			NGUITools.SetActive(button, true);
			m_WeaponLabels.Add(button.GetComponentInChildren<UILabel>());
		}
		m_Grid.Reposition(true);
	}

	public override void Process(float fTimeStep)
	{
		for (int i = 0; i < m_Entries.Count; i++)
		{
			GameDataStoreWeaponItem weapon = m_Entries[i].m_storeItem;
			weapon.CheckIfDelivered();
			m_WeaponLabels[i].text = weapon.GetName().ToUpper() + (weapon.IsAwaitingDelivery() ? " " + weapon.GetDeliveryTimerText() : string.Empty);
		}
	}

	public override void ButtonPressed(string strButton)
	{
		GameDataStoreWeaponItem weapon = GameData.GetInstance().GetStoreData().GetWeapon(strButton);
		if (strButton == "Back" || strButton == "HWBack")
		{
			m_ScreenManager.Back();
		}
		else if (weapon != null && weapon.IsOwned())
		{
			UIScreen_WeaponDetails.GetInstance().SetWeapon(weapon);
			m_ScreenManager.ActivateScreen("WeaponDetails", EUIScreenActivate.Normal);
		}
		else if (weapon != null)
		{
			UIScreen_WeaponDetails.GetInstance().DoPreviewWeapon(weapon);
		}
	}
}
