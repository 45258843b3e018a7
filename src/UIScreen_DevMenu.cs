/*
 * Drives a developer screen whose ButtonPressed routes button names to cheats, setting toggles,
 * level picking, challenge unlocking, save clearing and language changes. The selected area, level
 * and challenge indices are static, so a choice survives leaving and re-entering the screen.
 * UpdateLevelSelection wraps these indices and stores the chosen challenge, which the Start button
 * launches. Each toggle flips a global setting and then calls its matching label method, which
 * reads the setting back into a label found under m_screenRoot. Unlocking a challenge takes two
 * steps: a search writes the found ID into a result label, and unlock reads that label back.
 */
using UnityEngine;
using System;

public class UIScreen_DevMenu : UIScreen
{
    protected enum EMainMenuState
    {
        Starting,
        Zooming,
        ZoomedIn,
        MainMenu
    }
	
	//-----------------------------------------------------
    // Instance data.
    protected GameObject m_FrontEnd;
	protected GameObject m_MainMenu;

    protected EMainMenuState m_State;

    protected GameDataChallenge m_SelectedChallenge;
    /// <summary>
    /// These are static, so the selection persists across screen instances and re-entries;
    /// UpdateLevelSelection wraps each one against its current list.
    /// </summary>
    protected static int m_iSelectedArea = 0;
    protected static int m_iSelectedLevel = 0;
    protected static int m_iSelectedChallenge = 0;

    //-----------------------------------------------------
    // Interface.
    public override void Init()
    {
        // The search and unlock helpers look up their input and result labels beneath this root,
        // so it must be found first.
        m_FrontEnd = GameObject.Find("[FrontEnd]");
		m_MainMenu = SceneUtil.FindChildGameObject(m_FrontEnd, "FrontEnd_MainMenu");

        // Called with a zero offset so that the LanguageName label is filled during setup.
        UpdateLanguageSelect(0);
    }

    public override void Process(float fTimeStep)
    {
    }

    //-----------------------------------------------------
    // State Machines.

    public override void Enter()
    {
        // Zero changes recheck the stored static indices against the current game data and refill
        // the three name labels, so Start has a challenge before any arrow is pressed.
        UpdateLevelSelection(0, 0, 0);
		
		Globals.SetFirstFrontEndScreen("MainMenu");
		// Each label is refreshed on entry so it matches the current setting when the screen
		// opens.
		UpdateInvincibilityButton();
        UpdateObjectPoolingButton();
        UpdateDebugRenderingButton();
        UpdateDebugInfoButton();
        UpdateLoResButton();
    }

    public override void Exit()
    {
        PTBackEnd.UpdateBackEndSupported(false);
    }
	
	public void  ClearAchievementsCallback()
	{
		PTAchievements.GetInstance().ResetAchievements();
	}

    /// <summary>
    /// Each branch compares the whole button name. Most branches are independent ifs, so only the
    /// Back and EnergyRefill pair is exclusive, and an unknown name does nothing.
    /// </summary>
    public override void ButtonPressed(string strButton)
    {
        //--------------------------------------------------
        // Pressed Reset Achievements.
		if(strButton == "AchievementsReset")
		{
			string windowTitle = "Clear Achievements Data ?";
			string message = "Are you sure you want to clear the Achievements data? This will clear local data and attempt to clear GameCenter too. \n\n Tap Ok to continue or X to cancel.";
			// ClearAchievementsCallback is handed to the dialog rather than run here, so the reset
			// waits on the modal dialog.
			UIScreen_Dialog_MessageBoxLarge.GetInstance().Setup(windowTitle, message, true, true, ClearAchievementsCallback,null);
			UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxLarge",EUIScreenActivate.ActivateModalDialog);
		}

        if (strButton == "LevelUp")
        {
            // The argument is a level delta: +1 here and -1 for LevelDown.
            GameData.GetInstance().GetPlayerData().PlayerLevelCheat(1);
        }

        if (strButton == "LevelDown")
        {
            GameData.GetInstance().GetPlayerData().PlayerLevelCheat(-1);
        }

        if (strButton == "Unlock")
        {
            GameData.GetInstance().UnlockAll();
        }

        //--------------------------------------------------
        // Pressed Back.
        if (strButton == "Back" || strButton == "HWBack")
        {
            m_ScreenManager.ActivateScreen("MainMenu", EUIScreenActivate.Normal);
        }
        // Pressed Energy Refill.
        else if (strButton == "EnergyRefill")
        {
            Energy.DisplayRefillScreen();
        }

        //--------------------------------------------------
        // Pressed Prev/Next area
        if (strButton == "NextArea")
        {
            // Changing the area resets the level and challenge indices to 0 inside
            // UpdateLevelSelection.
            UpdateLevelSelection(1, 0, 0);
        }
        if (strButton == "PrevArea")
        {
            UpdateLevelSelection(-1, 0, 0);
        }

        // Pressed Prev/Next level.
        if (strButton == "NextLevel")
        {
            UpdateLevelSelection(0, 1, 0);
        }
        if (strButton == "PrevLevel")
        {
            UpdateLevelSelection(0, -1, 0);
        }

        // Pressed Prev/Next challenge.
        if (strButton == "NextChallenge")
        {
            UpdateLevelSelection(0, 0, 1);
        }
        if (strButton == "PrevChallenge")
        {
            UpdateLevelSelection(0, 0, -1);
        }

        // Start selected challenge.
        if (strButton == "Start" && m_SelectedChallenge != null)
        {
            Globals.SetNextLevel(m_SelectedChallenge);
            Debug.Log("Button pressed - going to challenge: '" + m_SelectedChallenge.GetName() + "'");
            // Leaves the UI after the chosen challenge has been stored as the next level.
            m_ScreenManager.ActivateScreen(null, EUIScreenActivate.ExitUI);
        }

        //--------------------------------------------------
        // Search / Unlock challenge by ID.
        if (strButton == "UnlockChallenge_Search")
        {
            UnlockChallenge_Search();
        }
        if (strButton == "UnlockChallenge_Unlock")
        {
            UnlockChallenge_Unlock();
        }

        //--------------------------------------------------
        // All contents.
        if (strButton == "FreeMoney")
        {
            GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.ModPoints, 1, true);
            GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Cash, 0, true);
            GameData.GetInstance().GetPlayerData().AddCurrency(ECurrencyType.Gold, 900, true);
        }

        if (strButton == "ToggleInvincibility")
        {
            // Each toggle flips its setting first and then redraws its label, so the label reads
            // the new value.
            Globals.SetCheatEnabled(!Globals.IsCheatEnabled());
            UpdateInvincibilityButton();
        }

        if (strButton == "ShowCurrencySymbols")
        {
            string windowTitle = "Currency Symbols";
            string text = "€ $ £";
            UIScreen_Dialog_AllFontTestMessageBox.GetInstance().Setup(windowTitle, text);
            UIScreenManager.GetInstance().ActivateScreen("Dialog_AllFontTestMessageBox", EUIScreenActivate.ActivateModalDialog);
        }

        if (strButton == "ToggleDebugRendering")
        {
            Globals.SetDebugRenderingEnabled(!Globals.DebugRenderingEnabled());
            UpdateDebugRenderingButton();
        }

        if (strButton == "ToggleDebugInfo")
        {
            Globals.SetDebugInfoEnabled(!Globals.DebugInfoEnabled());
            UpdateDebugInfoButton();
        }

        if (strButton == "ToggleObjectPooling")
        {
            Globals.SetObjectPoolingEnabled(!Globals.ObjectPoolingEnabled());
            UpdateObjectPoolingButton();
        }

        if (strButton == "ToggleLoRes")
        {
            // Unlike the other toggles, this flag lives in PerformanceManager, and the label reads
            // it back from there.
            PerformanceManager.GetInstance().ToggleLowResSceneRenderEnable();
            UpdateLoResButton();
        }

        if (strButton == "DevShop")
        {
            m_ScreenManager.ActivateScreen("DevShop", EUIScreenActivate.Normal);
        }

        if (strButton == "FacebookLogout")
        {
           	PTFacebook.Logout();
        }

        if (strButton == "FacebookShare")
        {
            PTFacebook.ShareOnFeed();
        }

        if (strButton == "FacebookInvite")
        {
            PTFacebook.InviteFriends();
        }

        if (strButton == "PerformanceTestLevel")
        {
            // Loads the PerformanceTest scene directly, outside the screen manager.
            Application.LoadLevel("PerformanceTest");
        }

        if (strButton == "PrivacyPolicy")
        {
        }

        if (strButton == "ClearSave")
        {
            string windowTitle = "CLEAR SAVE GAME DATA ?";
            string message = "ARE YOU SURE YOU WANT TO CLEAR THE GAME SAVE DATA?\n\nTHIS WILL ERASE ALL OF YOUR PROGRESS AND CANNOT BE UNDONE. \n\nTAP OK TO CONTINUE OR X TO CANCEL.";
            // As with the achievements reset, ClearSaveCallback runs through the dialog rather
            // than immediately.
            UIScreen_Dialog_MessageBoxLarge.GetInstance().Setup(windowTitle, message, true, true, ClearSaveCallback, null);
            UIScreenManager.GetInstance().ActivateScreen("Dialog_MessageBoxLarge", EUIScreenActivate.ActivateModalDialog);
        }

        //--------------------------------------------------
        // Pressed Prev/Next language
        if (strButton == "NextLanguage")
        {
            UpdateLanguageSelect(1);
        }
        if (strButton == "PrevLanguage")
        {
            UpdateLanguageSelect(-1);
        }

        // Update language setting.
		if (strButton == "SetLanguage" && Application.CanStreamedLevelBeLoaded("DevMenu"))
        {
            Debug.Log("*** Saving Language");
            PlayerPrefs.SetInt("Lang", PTLocalisation.GetCurrentLanguage());
            Application.Quit();
        }
    }

    public void ClearSaveCallback()
    {
        GameData.GetInstance().ClearSave();
    }

    public void UpdateInvincibilityButton()
    {
        // The label is looked up by name beneath m_screenRoot on every call rather than cached.
        UILabel label = SceneUtil.FindChildGameObject(m_screenRoot, "Label_Invincibility").GetComponent<UILabel>();
        
        if (Globals.IsCheatEnabled())
        {
            label.text = "Invincibility: On";
        }
        else
        {
            label.text = "Invincibility: Off";
        }
    }

    public void UpdateDebugRenderingButton()
    {
        UILabel label = SceneUtil.FindChildGameObject(m_screenRoot, "Label_DebugRendering").GetComponent<UILabel>();

        if (Globals.DebugRenderingEnabled())
        {
            label.text = "Debug Rendering: On";
        }
        else
        {
            label.text = "Debug Rendering: Off";
        }
    }

    public void UpdateDebugInfoButton()
    {
        UILabel label = SceneUtil.FindChildGameObject(m_screenRoot, "Label_DebugInfo").GetComponent<UILabel>();

        if (Globals.DebugInfoEnabled())
        {
            label.text = "DevMenu / FPS: On";
        }
        else
        {
            label.text = "DevMenu / FPS: Off";
        }

        // Unity's bool conversion also treats a destroyed counter as absent. The counter follows
        // IsFPSCountEnabled, not the DebugInfo flag that the label shows.
        if (FPSCounter.GetInstance())
        {
            FPSCounter.GetInstance().SetEnabled(Globals.IsFPSCountEnabled());
        }
    }

    public void UpdateObjectPoolingButton()
    {
        UILabel label = SceneUtil.FindChildGameObject(m_screenRoot, "Label_ObjectPooling").GetComponent<UILabel>();

        if (Globals.ObjectPoolingEnabled())
        {
            label.text = "Object Pooling: On";
        }
        else
        {
            label.text = "Object Pooling: Off";
        }
    }

    public void UpdateLoResButton()
    {
        UILabel label = SceneUtil.FindChildGameObject(m_screenRoot, "Label_LoRes").GetComponent<UILabel>();

        if (PerformanceManager.GetInstance().GetLowResSceneRenderEnable())
        {
            label.text = "LO-RES 3D: ON";
        }
        else
        {
            label.text = "LO-RES 3D: OFF";
        }
    }
    //-----------------------------------------------------
    // UI Functions.

    private void UnlockChallenge_Search()
    {
        // Across the four lookups the first non-null result wins, so a visible match beats a
        // deleted one and an ID beats an equal name.
        GameObject inputBox = SceneUtil.FindChildGameObject(m_FrontEnd, "FrontEnd_DevMenu_UnlockProgression_InputBox");
        UILabel inputBoxLabel = inputBox.GetComponent<UILabel>();

        var id = inputBoxLabel.text;

        var gd = GameData.GetInstance();
        var challenge = gd.FindChallengeByID(id, false); // first by visible ID.
        if (challenge == null)
        {
            challenge = gd.FindChallengeByName(id, false); // then by name
        }
        if (challenge == null)
        {
            challenge = gd.FindChallengeByID(id, true); // then by deleted ID.
        }
        if (challenge == null)
        {
            challenge = gd.FindChallengeByName(id, true); // finally by deleted name
        }

        GameObject resultBoxID = SceneUtil.FindChildGameObject(m_FrontEnd, "FrontEnd_DevMenu_UnlockProgression_SearchResult_ID");
        UILabel resultBoxIDLabel = resultBoxID.GetComponent<UILabel>();

        GameObject resultBoxName = SceneUtil.FindChildGameObject(m_FrontEnd, "FrontEnd_DevMenu_UnlockProgression_SearchResult_Name");
        UILabel resultBoxNameLabel = resultBoxName.GetComponent<UILabel>();

        // The ID is written even when the match was by name, which lets UnlockChallenge_Unlock
        // find the challenge by ID alone.
        if (challenge != null)
        {
            resultBoxIDLabel.text = challenge.GetID();
            resultBoxNameLabel.text = challenge.GetName();
        }
        else
        {
            resultBoxIDLabel.text = "Not found.";
            resultBoxNameLabel.text = "Not found.";
        }
    }
    private void UnlockChallenge_Unlock()
    {
        // Reads the ID written by the last search rather than the input box, so unlocking depends
        // on a prior search; with no match, nothing is unlocked.
        GameObject resultBoxID = SceneUtil.FindChildGameObject(m_FrontEnd, "FrontEnd_DevMenu_UnlockProgression_SearchResult_ID");
        UILabel resultBoxIDLabel = resultBoxID.GetComponent<UILabel>();

        var gd = GameData.GetInstance();
        var challenge = gd.FindChallengeByID(resultBoxIDLabel.text, false);
        if (challenge == null)
        {
            challenge = gd.FindChallengeByID(resultBoxIDLabel.text, true); // then by deleted ID.
        }
        if (challenge != null)
        {
            challenge.SetUnlocked(true);
        }
    }

    /// <summary>
    /// Applies each change to its static index, wraps past either end to the other end, resets the
    /// lower indices when a higher one moves, then writes 1-based labels.
    /// </summary>
    protected void UpdateLevelSelection(int iAreaChange, int iLevelChange, int iChallengeChange)
    {
        var gameData = GameData.GetInstance();

        // Area Selection.
        var iLastArea = m_iSelectedArea;
        m_iSelectedArea += iAreaChange;

        // With 3 areas, index 2 plus 1 wraps to 0, and index 0 minus 1 wraps to 2.
        if (m_iSelectedArea >= gameData.GetNumAreas())
        {
            m_iSelectedArea = 0;
        }
        if (m_iSelectedArea < 0)
        {
            m_iSelectedArea = gameData.GetNumAreas() - 1;
        }
        
        // Comparing with the old index rather than the change means that wrapping back to the same
        // area, as with a single area, keeps the level and challenge.
        if (iLastArea != m_iSelectedArea) // reset when area changed
        {
            m_iSelectedLevel = m_iSelectedChallenge = 0;
        }

        var area = gameData.GetArea(m_iSelectedArea);
        if (area != null)
        {
            // Labels are 1-based: index 0 shows as "1: " followed by the name.
            SetUILabelText("AreaName", (m_iSelectedArea + 1) + ": " + area.GetName());
        }
        else
        {
            SetUILabelText("AreaName", "[No valid areas!]");
        }

        // Level Selection.
        GameDataLevel level = null;
        // When area is null, the level index is shifted but not wrapped, and level stays null.
        var iLastLevel = m_iSelectedLevel;
        m_iSelectedLevel += iLevelChange;
        if (area != null)
        {
            if (m_iSelectedLevel >= area.GetNumLevels())
            {
                m_iSelectedLevel = 0;
            }
            if (m_iSelectedLevel < 0)
            {
                m_iSelectedLevel = area.GetNumLevels() - 1;
            }

            // A level change resets only the challenge index; an area change has already zeroed
            // both before this point.
            if (iLastLevel != m_iSelectedLevel)
            {
                m_iSelectedChallenge = 0;
            }

            level = area.GetLevel(m_iSelectedLevel);
        }
        if (level != null)
        {
            SetUILabelText("LevelName", (m_iSelectedLevel + 1) + ": " + level.GetName());
        }
        else
        {
            SetUILabelText("LevelName", "[No valid levels!]");
        }

        // Challenge Selection.
        GameDataChallenge challenge = null;
        // No last-index check is needed here, since nothing sits below the challenge.
        m_iSelectedChallenge += iChallengeChange;
        if (level != null)
        {
            if (m_iSelectedChallenge >= level.GetNumChallenges())
            {
                m_iSelectedChallenge = 0;
            }

            if (m_iSelectedChallenge < 0)
            {
                m_iSelectedChallenge = level.GetNumChallenges() - 1;
            }

            challenge = level.GetChallenge(m_iSelectedChallenge);
        }
        if (challenge != null)
        {
            SetUILabelText("ChallengeName", (m_iSelectedChallenge + 1) + ": " + challenge.GetName());
        }
        else
        {
            SetUILabelText("ChallengeName", "[No valid challenges!]");
        }

        // Stored even when null, so a stale challenge from an earlier selection cannot be started.
        m_SelectedChallenge = challenge;
    }
	
	private void UpdateLanguageSelect( int languageChange )
	{
		// The language index lives in PTLocalisation; this only shifts it and shows its name,
		// while the SetLanguage button is what saves it.
		PTLocalisation.OffsetLanguage(languageChange);
        SetUILabelText("LanguageName", PTLocalisation.GetLanguageDisplayName());
	}
	
	/// <summary>
	/// Refreshes every loaded PTLocaliseLabel, including inactive ones that FindObjectsOfTypeAll
	/// returns, and then quits the application.
	/// </summary>
	private void UpdateLocalisedText()
	{
		// Refresh all loaded localised gameobjects.
		PTLocaliseLabel[] objects = Resources.FindObjectsOfTypeAll<PTLocaliseLabel>();
		foreach (PTLocaliseLabel o in objects)
		{
			o.Refresh();
		}

        Application.Quit();
    }
}
