using System.Collections.Generic;
using UnityEngine;

// The co-op challenge: its description, the global progress and the priority missions, one button each, named by the
// challenge's id so that a tap reaches ButtonPressed with it and opens the mission's details. Scan opens the rescan dialog.
public class UIScreen_CoopChallenge : UIScreen
{
	public UILabel			m_DescriptionLabel;
	public UILabel			m_GlobalProgressLabel;
	public UIGrid			m_Grid;
	public UIScreenButton	m_MissionButtonTemplate;

	private List<GameObject>	m_MissionButtons = new List<GameObject>();

	public override void Init()
	{
		NGUITools.SetActive(m_MissionButtonTemplate.gameObject, false);
	}

	// every frame: the missions change while the scan dialog is up over this screen
	public override void Process(float fTimeStep)
	{
		GameDataCoopChallenge coopdata = GameData.GetInstance().GetCoopData();
		m_DescriptionLabel.text = coopdata.GetChallengeDescriptionString();
		m_GlobalProgressLabel.text = coopdata.GetGlobalProgressString();

		List<GameDataChallenge> missions = GameData.GetInstance().GetPriorityMissions();
		while (m_MissionButtons.Count < missions.Count)
		{
			GameObject button = Instantiate(m_MissionButtonTemplate.gameObject) as GameObject;
			button.transform.parent = m_Grid.transform;
			button.transform.localScale = Vector3.one;
			m_MissionButtons.Add(button);
		}

		for (int i = 0; i < m_MissionButtons.Count; i++)
		{
			NGUITools.SetActive(m_MissionButtons[i], i < missions.Count);
			if (i < missions.Count)
			{
				m_MissionButtons[i].name = missions[i].GetID();
				m_MissionButtons[i].GetComponentInChildren<UILabel>().text = string.Format("'{0}' x{1}", missions[i].GetName(), missions[i].GetPriorityMissionMultiplier());
			}
		}
		m_Grid.Reposition(true);
	}

	public override void ButtonPressed(string strButton)
	{
		GameDataChallenge chal = GameData.GetInstance().FindChallengeByID(strButton, false);
		if (strButton == "Back" || strButton == "HWBack")
		{
			m_ScreenManager.Back();
		}
		else if (chal != null && chal.IsPriorityMission())
		{
			UIScreen_ChallengeMap.GetInstance().SelectChallenge(chal);
		}
	}

	public void ScanButtonPressed()
	{
		m_ScreenManager.ActivateScreen("ScanForPriorityMissions", EUIScreenActivate.ActivateModalDialog);
	}
}
