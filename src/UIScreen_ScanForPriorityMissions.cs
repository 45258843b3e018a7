/*
 * Runs a modal screen that sells a gold-paid rescan of priority missions. Enter resets it to
 * Waiting. ScanButtonPressed charges gold, and BeginScan then clears the old missions and picks
 * random spawn points on a 0-to-1 timeline. Update advances that timer over about four seconds and
 * spawns one mission as each point is passed. At the end it switches to Done and saves. Refresh
 * sets panel visibility for the current state and is called after each state change, while
 * ButtonPressed ignores navigation during Scanning.
 */
using System.Collections.Generic;

public class UIScreen_ScanForPriorityMissions : UIScreen
{
	/// <summary>
	/// Min and max are both 3, so BeginScan always schedules three missions. The max also sizes the
	/// scan-point array and the number of cloned result rows.
	/// </summary>
	private const int c_iMinScannedMissions = 3;
	private const int c_iMaxScannedMissions = 3;

	private enum EState
	{
        Waiting,
		Scanning,
		Done
	}

	public UnityEngine.GameObject	m_ScanButton;
	public UILabel					m_ScanButtonText;
	public UnityEngine.GameObject	m_OKButton;
	public UILabel					m_OKButtonText;
	public UnityEngine.GameObject	m_InfoPanel;
	public UnityEngine.GameObject	m_BarPanel;
	public UISprite					m_ScanningBar;
	public UILabel					m_ScanningLabel;
	public UILabel					m_NextMissionTimer;
	public PriorityMissionResultsRow m_ResultsRowTemplate;

	private EState				m_eScanState;
	/// <summary>
	/// These are timer positions between 0 and 1 at which a mission spawns. A point reset to 0
	/// marks it as already used.
	/// </summary>
	private float[]		        m_afMissionScanPoints = new float[c_iMaxScannedMissions];
	private float		        m_fScanTimer;
	/// <summary>
	/// Holds the bar's full width, so the bar can be drawn as a fraction of it.
	/// </summary>
	private int					m_iScanBarW;
	private int					m_iNumScannedMissions;
	private int					m_iGoldCost;

	public List<PriorityMissionResultsRow> m_ResultsRows = new List<PriorityMissionResultsRow>();

	// Use this for initialization
	public new void Awake ()
	{
		// The template stays hidden and serves only as the clone source and position reference.
		NGUITools.SetActive(m_ResultsRowTemplate.gameObject, false);

		// make clones for our results rows
		for(int i = 0; i < c_iMaxScannedMissions; i++)
		{
			PriorityMissionResultsRow row = (Instantiate(m_ResultsRowTemplate.gameObject) as UnityEngine.GameObject).GetComponent<PriorityMissionResultsRow>();
			m_ResultsRows.Add(row);
			// Each clone is parented beside the template with the same local transform. Refresh
			// later shifts its y.
			row.gameObject.transform.parent = m_ResultsRowTemplate.gameObject.transform.parent;
			row.gameObject.transform.localRotation = m_ResultsRowTemplate.gameObject.transform.localRotation;
			row.gameObject.transform.localPosition = m_ResultsRowTemplate.gameObject.transform.localPosition;
			row.gameObject.transform.localScale = m_ResultsRowTemplate.gameObject.transform.localScale;
		}
	}

	public override void Enter()
	{
		// The width is captured only on the first Enter, since a scan resizes the bar. Reading it
		// again later would pick up the width the last scan left behind.
		if(m_iScanBarW <= 0)
		{
			m_iScanBarW = m_ScanningBar.width;
		}

		m_eScanState = EState.Waiting;
		Refresh();
	}

	private void Update()
	{
		switch(m_eScanState)
		{
			case EState.Scanning:
			{
				// The timer grows 0.25 per second, so a full scan takes about four seconds. For
				// example, at 0.5 a 200-wide bar is drawn 100 wide.
				m_fScanTimer += UnityEngine.Time.deltaTime * 0.25f;
				m_ScanningBar.width = (int)(m_iScanBarW * m_fScanTimer);
				// When the scan finishes, the timer is clamped and the screen moves to Done,
				// refreshes, saves and posts the analytics event. The loop below still runs this
				// frame at 1.0, so any point not yet passed spawns now.
				if(m_fScanTimer > 1.0f)
				{
					m_fScanTimer = 1.0f;
					m_eScanState = EState.Done;
					Refresh();
					GameData.GetInstance().Save();

					// log re-scan event
					GameData.GetInstance().GetCoopData().PostAnalyticsEvent("G_GlobalChallengeRescan", null);
				}

				// Each point fires once, because it is zeroed after spawning and the > 0 check
				// then skips it.
				for(int i = 0; i < m_iNumScannedMissions; i++)
				{
					if(m_fScanTimer > m_afMissionScanPoints[i] && m_afMissionScanPoints[i] > 0.0f)
					{
						// Add a new mission
						int numBefore = GameData.GetInstance().GetCoopData().GetNumPriorityMissions();
						GameData.GetInstance().GetCoopData().SpawnPriorityMissions(1);
						int numAfter = GameData.GetInstance().GetCoopData().GetNumPriorityMissions();
						// The sound plays only if the spawn actually raised the mission count.
						if (numAfter > numBefore)
						{
							SoundManager.Play(SoundManager.ESound.Combo_Award2);
						}

						m_afMissionScanPoints[i] = 0.0f;
						Refresh();
					}
				}
			}
			break;
		}

		UpdateTimers();
	}

	private void UpdateTimers()
	{
		GameDataCoopChallenge coopdata = GameData.GetInstance().GetCoopData();
		// The remaining TimeSpan's ticks are turned into a DateTime so it can be formatted as
		// HH:mm:ss. Durations of a day or more wrap, so 25 hours shows 01:00:00.
		m_NextMissionTimer.text = new System.DateTime(coopdata.GetTimeToNextPriorityMission().Ticks).ToString("HH:mm:ss");
	}

	private void Refresh()
	{
		switch(m_eScanState)
		{
            case EState.Waiting:
            {
                NGUITools.SetActive(m_InfoPanel, true);
                NGUITools.SetActive(m_BarPanel, false);
                NGUITools.SetActive(m_ScanButton, true);
                NGUITools.SetActive(m_OKButton, false);

				GameDataCoopChallenge coopdata = GameData.GetInstance().GetCoopData();

				// The cost is read and stored here, and ScanButtonPressed checks and charges this
				// stored value.
				m_iGoldCost = coopdata.GetRescanGoldCost();
                m_ScanButtonText.text = string.Format("{0} {1}", Text.Get("STR_COOP_SCANNOW"), Text.Currency(m_iGoldCost, ECurrencyType.Gold, true));

                for(int i = 0; i < c_iMaxScannedMissions; i++)
                {
                    NGUITools.SetActive(m_ResultsRows[i].gameObject, false);
                }
            }
            break;
			
		case EState.Scanning:
			{
				NGUITools.SetActive(m_InfoPanel, false);
				NGUITools.SetActive(m_BarPanel, true);
				NGUITools.SetActive(m_ScanButton,  false);
				NGUITools.SetActive(m_OKButton,  true);
				// The OK button is shown but stays disabled until the state reaches Done.
				m_OKButton.GetComponent<UIScreenButton>().isEnabled = false;
				m_ScanningLabel.text = Text.Get("STR_COOP_SCANNING");
				m_OKButtonText.text = Text.Get("STR_COOP_SCANNING");

                List<GameDataChallenge> missions = GameData.GetInstance().GetPriorityMissions();
                int numMissions = missions.Count;
                for(int i = 0; i < c_iMaxScannedMissions; i++)
                {
                    float fRowOffset = 28;
                    if(i < numMissions)
                    {
                        // Rows are centred on the template's y and spaced 28 apart. With three
                        // missions, start is -28, giving offsets -28, 0 and 28.
                        float start = ((numMissions - 1) * 0.5f) * -fRowOffset;
                        float fOffset = start + (i * fRowOffset);
                        NGUITools.SetActive(m_ResultsRows[i].gameObject, true);
                        UnityEngine.Vector3 pos = m_ResultsRowTemplate.transform.localPosition;
                        pos.y += fOffset;
                        m_ResultsRows[i].transform.localPosition = pos;
                        m_ResultsRows[i].Setup(missions[i]);
                    }
                }
			}
			break;
			
		case EState.Done:
			{
				NGUITools.SetActive(m_InfoPanel, false);
				NGUITools.SetActive(m_BarPanel, true);
				NGUITools.SetActive(m_ScanButton, false);
				NGUITools.SetActive(m_OKButton, true);
				m_OKButton.GetComponent<UIScreenButton>().isEnabled = true;

				m_ScanningLabel.text = Text.Get("STR_COOP_DONE");
				m_OKButtonText.text = Text.Get("STR_OK");
			}
			break;
		}

		UpdateTimers();
	}

	private void BeginScan()
	{
		m_eScanState = EState.Scanning;
		m_fScanTimer = 0.0f;
		// Random.Range excludes its integer max, hence the +1.
		m_iNumScannedMissions = UnityEngine.Random.Range(c_iMinScannedMissions, c_iMaxScannedMissions + 1);
		for(int i = 0; i < m_iNumScannedMissions; i++)
		{
			// t is spread evenly from 0 to 1. With three missions the points land near 0.25, 0.55
			// and 0.85, each shifted by up to 0.075 either way.
			float t = (float)i / (m_iNumScannedMissions - 1);
			m_afMissionScanPoints[i] = UnityEngine.Mathf.Lerp(0.25f, 0.85f, t) + UnityEngine.Random.Range(-0.075f, 0.075f);
		}

		// Clear existing missions and reset timer
		GameDataCoopChallenge coopdata = GameData.GetInstance().GetCoopData();
		// OnRescan runs before Refresh, so the results rows read the mission list as it stands
		// after the rescan.
		coopdata.OnRescan();

		Refresh();
	}

    public void ScanButtonPressed()
    {
        GameDataPlayer player = GameData.GetInstance().GetPlayerData();
        // The gold check runs in any state, but gold is charged and the scan started only from
        // Waiting. Without enough gold, the not-enough prompt opens instead.
        if(player.GetCurrentCurrency(ECurrencyType.Gold) >= m_iGoldCost)
        {
	        switch(m_eScanState)
	        {
		        case EState.Waiting:
		        {
					SoundManager.Play(SoundManager.ESound.UI_SpendGold);
			        GameData.GetInstance().GetPlayerData().DecrementCurrentCurrency(ECurrencyType.Gold, m_iGoldCost);
			        BeginScan();
		        }
		        break;
	        }
        }
		else
		{
			SoundManager.Play(SoundManager.ESound.UI_Navigate);
			PTPurchaseHelper.NotEnoughPrompt(ECurrencyType.Gold, m_iGoldCost);
		}
    }

	public void OKButtonPressed()
	{
		m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
	}

	public override void ButtonPressed(string strButton)
	{
		if(m_eScanState == EState.Scanning)
		{
			return;
		}

        // Both the on-screen and hardware back buttons close the dialog.
        if(strButton == "Back" || strButton == "HWBack")
        {
			m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
		}
		else if(strButton == "GotoShop")
		{
			// The dialog is closed before ShopSelect is opened.
			m_ScreenManager.ActivateScreen(string.Empty, EUIScreenActivate.CloseModalDialog);				
			m_ScreenManager.ActivateScreen("ShopSelect", EUIScreenActivate.Normal);
		}
	}
}
