/// <summary>
/// Runs the UI as a singleton that holds one main screen at a time, plus one modal dialog with at
/// most one more queued behind it, and one achievement pop-up, all taken from screens registered by
/// AddScreens or AddScreen. ActivateScreen, Back and ButtonPressed only record a request or start a
/// fade-out. Process, called once per frame, advances each active screen, finishes fade-outs and
/// performs the actual swap from the current to the next screen. During each swap it also keeps a
/// stack of screen names, which Back pops to return to earlier screens.
/// </summary>
public class UIScreenManager {
    private static int s_InstanceCount = 0;
    private UIScreen m_CurrentScreen = null;
    private UIScreen m_NextScreen = null;
    private UIScreen m_PrevScreen = null;
    private UIScreen m_ModalScreen = null;
    private UIScreen m_QueuedModal = null;
    private UIScreen m_AchievementPopUp = null;
    private EUIScreenActivate m_ActivateType = EUIScreenActivate.Normal;
    private System.Collections.Generic.List<UIScreen> m_ScreenList = new System.Collections.Generic.List<UIScreen>();
    private System.Collections.Generic.List<string> m_BackScreenNameStack = new System.Collections.Generic.List<string>();
    private string m_strBackStackOverride = null;

    // Constructors
    protected UIScreenManager() {
        // The count is also decremented by the finalizer, so the assertion fires only if a second
        // manager is built while the first is still alive.
        DebugUtil.Assert(s_InstanceCount == 0, "Trying to construct a second UIScreenManager!");
        ++s_InstanceCount;
    }

    // Singleton Methods
    private static UIScreenManager s_Instance = null;
    /// <summary>
    /// Creates the instance lazily on first call and returns that same object afterwards.
    /// </summary>
    public static UIScreenManager GetInstance() {
        if (s_Instance == null) {
            s_Instance = new UIScreenManager();
        }
        return s_Instance;
    }

    ~UIScreenManager() {
        --s_InstanceCount;
    }

    // Methods
    public void Init() {
        // Deinit also empties the registered screen list, so screens must be registered after
        // Init. The back stack and any back-stack override are not reset here.
        Deinit();
        m_CurrentScreen = null;
        m_NextScreen = null;
        m_PrevScreen = null;
        m_ModalScreen = null;
        m_QueuedModal = null;
        m_AchievementPopUp = null;
        m_ActivateType = EUIScreenActivate.Normal;
    }

    public void Deinit() {
        foreach(UIScreen s in m_ScreenList) {
            s.Deinit();
        }
        m_ScreenList.Clear();
    }

    public void AddScreens(UnityEngine.GameObject uiRoot, UnityEngine.GameObject obj = null) {
        if (obj == null) {
            obj = uiRoot;
        }
        // Walks the hierarchy depth-first. A child carrying a UIScreen is registered and not
        // searched further, so screens nested inside another screen are never registered; any
        // other child is searched recursively. Each screen is initialised with the top-level root,
        // not with its direct parent.
        for (int i = 0; i < obj.transform.childCount; ++i) {
            UnityEngine.GameObject child = obj.transform.GetChild(i).gameObject;
            UIScreen scr = child.GetComponent<UIScreen>();
            if (scr != null) {
                m_ScreenList.Add(scr);
                scr.InternalInit(uiRoot);
            }
            else {
                AddScreens(uiRoot, child);
            }
        }
    }

    /// <summary>
    /// Turns the Escape key into an "HWBack" button press. An open modal takes it even when it
    /// cannot accept input, in which case the press is dropped rather than passed to the main
    /// screen.
    /// </summary>
    private void CheckForBackButton() {
        // Check for second back from native app button
        if (Globals.s_bNGUIEnabled && UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape)) {
            if (m_ModalScreen != null) {
                if (m_ModalScreen.CanProcessInput()) {
                    m_ModalScreen.ButtonPressed("HWBack");
                }
            }
            else if (m_CurrentScreen != null && m_CurrentScreen.CanProcessInput()) {
                m_CurrentScreen.ButtonPressed("HWBack");
            }
        }
    }

    public void Process(float fTimeStep) {
        CheckForBackButton();

        // Modal dialog
        if (m_ModalScreen != null) {
            // Runs the modal first. Once its fade-out has finished, it is exited, the main
            // screen's global bars are refreshed, and a queued modal, if any, is entered in the
            // same frame.
            m_ModalScreen.InternalProcess(fTimeStep);
            if (m_ModalScreen.GetState() == EUIScreenState.FadingOut && !m_ModalScreen.IsFading()) {
                m_ModalScreen.InternalExit(EUIScreenActivate.CloseModalDialog);
                m_ModalScreen = null;
                if (m_CurrentScreen != null) {
                    m_CurrentScreen.UpdateGlobalBarsOnFocus(EUIScreenActivate.ActivateModalDialog);
                }
                if (m_QueuedModal != null) {
                    m_ModalScreen = m_QueuedModal;
                    m_ModalScreen.InternalEnter(EUIScreenActivate.ActivateModalDialog);
                    m_QueuedModal = null;
                }
            }
        }

        // Achievement pop-up
        if (m_AchievementPopUp != null) {
            // The pop-up runs alongside the main screen and the modal and is cleared once its
            // fade-out completes.
            m_AchievementPopUp.InternalProcess(fTimeStep);
            if (m_AchievementPopUp.GetState() == EUIScreenState.FadingOut && !m_AchievementPopUp.IsFading()) {
                m_AchievementPopUp.InternalExit(EUIScreenActivate.Normal);
                m_AchievementPopUp = null;
            }
        }

        if (m_CurrentScreen != null) {
            m_CurrentScreen.InternalProcess(fTimeStep);
            // Once the current screen is fully Active, the screen it replaced has finished
            // leaving, so the previous-screen reference is dropped.
            if (m_CurrentScreen.GetState() == EUIScreenState.Active) {
                m_PrevScreen = null; // Once the old screen is fully closed, the previous screen doesn't matter.
            }
        }

        if (m_NextScreen != m_CurrentScreen) {
            bool bWaitForTransition = false;
            // If we're trying to leave the persistent game state, but the global bar(s) are animating right now,
            // don't leave quite yet.
            if (m_CurrentScreen != null && m_CurrentScreen.GetState() == EUIScreenState.ExitPending) {
                // A pending exit is held back while the global info bar is animating, and is
                // retried on a later frame.
                bWaitForTransition |= PTGlobalInfoBar.GetInstance().IsAnimating();
            }
            if (!bWaitForTransition) {
                m_PrevScreen = m_CurrentScreen;
                if (m_CurrentScreen != null) {
                    // The swap takes several frames. First an Active or ExitPending screen is told
                    // to begin exiting. Then, on a later frame when it is in neither state and no
                    // longer fading, it is exited, and the next screen is entered in that same
                    // frame.
                    if (m_CurrentScreen.GetState() == EUIScreenState.Active || m_CurrentScreen.GetState() == EUIScreenState.ExitPending) {
                        // DoNotAddToBackStack is a bookkeeping flag for this manager, so the
                        // screen itself is only ever told Normal.
                        m_CurrentScreen.InternalBeginExit((m_ActivateType == EUIScreenActivate.DoNotAddToBackStack) ? EUIScreenActivate.Normal : m_ActivateType, m_NextScreen);
                    }
                    else if (!m_CurrentScreen.IsFading()) {
                        // For a DoNotAddToBackStack request, the type is reset to Normal before
                        // the exit and enter calls below, so neither screen sees the flag.
                        // Otherwise the outgoing screen's name is pushed so that Back can return
                        // to it.
                        if (m_ActivateType == EUIScreenActivate.DoNotAddToBackStack) {
                            m_ActivateType = EUIScreenActivate.Normal;
                        }
                        else {
                            if (m_CurrentScreen != null) {
                                m_BackScreenNameStack.Add(m_CurrentScreen.GetName());
                            }
                        }
                        // Leaving the UI entirely empties the history. Entering a screen that is
                        // already on the stack removes its first occurrence, so returning to a
                        // screen does not leave a Back entry pointing at itself.
                        if (m_NextScreen == null) {
                            m_BackScreenNameStack.Clear();
                        }
                        else if (m_BackScreenNameStack.Contains(m_NextScreen.GetName())) {
                            m_BackScreenNameStack.Remove(m_NextScreen.GetName());
                        }
                        // Check for any overrides
                        if (m_strBackStackOverride != null) {
                            // An override replaces the whole history with a single entry, and it
                            // is consumed by this one swap.
                            m_BackScreenNameStack.Clear();
                            m_BackScreenNameStack.Add(m_strBackStackOverride);
                            m_strBackStackOverride = null;
                        }

                        m_CurrentScreen.InternalExit(m_ActivateType);
                        m_CurrentScreen = null;
                    }
                }

                if (m_CurrentScreen == null && m_NextScreen != null) {
                    // A screen may redirect on entry. In that case the redirect target replaces
                    // the requested screen, both as next and as current.
                    UIScreen RedirectScr = m_NextScreen.RedirectOnEnter();
                    if (RedirectScr != null) {
                        m_NextScreen = RedirectScr;
                    }
                    m_CurrentScreen = m_NextScreen;
                    m_CurrentScreen.InternalEnter(m_ActivateType);
                }
            }
        }

        // Do In-app purchasing global processing
        PTInAppPurchasing.Update(fTimeStep);
    }
        
    public void ActivateScreen(string strScreen, EUIScreenActivate eActivateType) {
        UIScreen NewScr = null;
        if (eActivateType == EUIScreenActivate.CloseModalDialog) {
            // Don't pass the modal type to the internal function, we don't want to queue it up.
            if (m_ModalScreen != null && m_ModalScreen.GetState() == EUIScreenState.Active) {
                // Closing a modal only starts its fade-out. Process later exits it and promotes
                // any queued modal. An inactive or absent modal makes this call a no-op.
                m_ModalScreen.InternalBeginExit(eActivateType, m_NextScreen);
            }
            return;
        }
        if (eActivateType != EUIScreenActivate.ExitUI) {
            // ExitUI leaves NewScr null, so the normal path below sets the next screen to null and
            // the current screen is exited without a replacement.
            NewScr = FindScreenByName(strScreen);
            DebugUtil.Assert(NewScr != null, "Screen '" + strScreen + "' not found!");
        }

        // Achievement Pop-up
        if (eActivateType == EUIScreenActivate.ActivateAchievementPopUp) {
            // A pop-up requested while another is still showing is dropped, not queued.
            if (m_AchievementPopUp == null) {
                m_AchievementPopUp = NewScr;
                m_AchievementPopUp.InternalEnter(eActivateType);
            }
            return;
        }

        // If activating a modal dialog, close out the curren tone.
        // For normal modal operations, the order will be: ExitUI, ActiviateModalDialog.
        // ExitUI will close the modal dialog (specifically the above code), leaving the
        // code here to queue up the new modal dialog.
        // The second reason for this condition is just for precation in case.
        // ActivateModalDialog will queue up the screen and call Exit
        if (eActivateType == EUIScreenActivate.ExitUI) {
            // ExitUI starts the modal's fade-out and then falls through to the normal path, which
            // also exits the main screen.
            if (m_ModalScreen != null && m_ModalScreen.GetState() == EUIScreenState.Active) {
                m_ModalScreen.InternalBeginExit(eActivateType, m_CurrentScreen);
            }
        }

        // Modal Dialog
        // If we're exiting, doesn't make sense to do a modal dialog.
        if (eActivateType == EUIScreenActivate.ActivateModalDialog) {
            if (m_ModalScreen == null) {
                // With no modal open, the new one is entered at once and the main screen is told
                // to unfocus its bars. Otherwise it is queued and the open modal begins exiting,
                // and Process enters the queued one after that fade-out ends. A third request
                // while both slots are full is rejected.
                m_ModalScreen = NewScr;
                if (m_CurrentScreen != null) {
                    m_CurrentScreen.UpdateGlobalBarsOnUnfocus(NewScr);
                }
                m_ModalScreen.InternalEnter(eActivateType);
            }
            else if (m_QueuedModal == null) {
                m_QueuedModal = NewScr;
                if (m_ModalScreen.GetState() == EUIScreenState.Active) {
                    m_ModalScreen.InternalBeginExit(eActivateType, m_CurrentScreen);
                }
            }
            else {
                DebugUtil.Assert(false, "UIScreenManager.ActivateScreen() type - modal dialog, already a modal and a queued modal pending. Too many modals!");
            }
            return;
        }


        // Normal
        if (NewScr != m_CurrentScreen) {
            // This only records the request. For example, with A current, activating B sets next
            // to B and marks A ExitPending. Process then begins A's exit and, once A has faded,
            // pushes "A" onto the back stack and enters B. Requesting the already-current screen
            // does nothing.
            m_ActivateType = eActivateType;
            m_NextScreen = NewScr;
            if (m_CurrentScreen != null) {
                if (m_CurrentScreen.GetState() == EUIScreenState.Active || m_CurrentScreen.GetState() == EUIScreenState.PreFadingIn) {
                    m_CurrentScreen.SetState(EUIScreenState.ExitPending);
                }
            }

        }
    }

    public void AddScreen(UIScreen scr) {
        m_ScreenList.Add(scr);
    }

    public bool IsActive() {
        // Counts a pending next screen as activity even before it has been entered.
        return m_CurrentScreen != null || m_NextScreen != null || m_ModalScreen != null || m_AchievementPopUp != null;
    }

    public bool IsMainScreenActive() {
        return (m_CurrentScreen != null || m_NextScreen != null);
    }

    public bool IsModalDialogActive() {
        return m_ModalScreen != null;
    }

    public bool IsAchievementDialogActive() {
        return m_AchievementPopUp != null;
    }

    public bool IsMainScreenActiveAndNotExiting() {
		// A pending next screen counts as active even while the current screen is fading out.
		if(m_NextScreen != null) {
			return true;
		}
		if(m_CurrentScreen != null) {
			return m_CurrentScreen.GetState() != EUIScreenState.FadingOut;
		}
		return false;
    } 

    public UIScreen FindScreenByName(string strName) {
        // Linear search that returns the first screen with a matching name, or null if none
        // matches.
        foreach(UIScreen scr in m_ScreenList) {
            if (scr.GetName() == strName) {
                return scr;
            }
        }
        return null;
    }

    public UIScreen GetCurrentModalDialog() {
        return m_ModalScreen;
    }

    public UIScreen GetCurrentScreen() {
        return m_CurrentScreen;
    }

    public UIScreen GetNextScreen() {
        return m_NextScreen;
    }

    public UIScreen GetPrevScreen() {
        return m_PrevScreen;
    }

    public void Back() {
        if (m_BackScreenNameStack.Count > 0) {
            // Pops the top name and activates that screen with DoNotAddToBackStack, so the screen
            // being left is not pushed back. With an empty stack this does nothing.
            string strScreenName = m_BackScreenNameStack[m_BackScreenNameStack.Count - 1];
            m_BackScreenNameStack.RemoveAt(m_BackScreenNameStack.Count - 1);
            ActivateScreen(strScreenName, EUIScreenActivate.DoNotAddToBackStack);
        }
    }

    public void OverrideBackStack(string strScreen) {
        // Stored until the next completed swap in Process, which then replaces the whole back
        // stack with this single name.
        m_strBackStackOverride = strScreen;
    }

    public void ButtonPressed(string strScreenName, string strButtonName) {
        UIScreen Scr = null;
        // An empty screen name targets the open modal if there is one, otherwise the current main
        // screen.
        if (strScreenName == string.Empty) {
            if (m_ModalScreen != null) {
                Scr = m_ModalScreen;
            }
            else {
                Scr = m_CurrentScreen;
            }
        }
        else {
            Scr = FindScreenByName(strScreenName);
        }
        DebugUtil.Assert(Scr != null, "UIScreen " + strScreenName + " not found! (Button pressed was: " + strButtonName + ")");

        // Presses on a screen that cannot accept input, for example one that is fading, are logged
        // and dropped.
        if (Scr.CanProcessInput()) {
            UIScreenButton.Log("Button '" + strButtonName + "' pressed. Notifying screen '" + Scr.GetName() + "'");
            Scr.ButtonPressed(strButtonName);
        }
        else {
            UIScreenButton.Log("Button '" + strButtonName + "' disabled due to screen state");
        }
    }

    public static UnityEngine.Texture GetDialogCharacterTexture(string strCharacter, bool bSmall = false) {
        // Resources.Load takes paths relative to a Resources folder and without a file extension.
        // This loader returns null when the texture is missing.
        string path = (bSmall) ? "Characters/" + strCharacter + "_Small" : "Characters/" + strCharacter + "_Large";
        UnityEngine.Texture retVal = UnityEngine.Resources.Load<UnityEngine.Texture>(path);
        if (retVal == null) {
            UnityEngine.Debug.Log("*** FAILED TO LOAD '" + path + "' ***");
        }
        else {
            UnityEngine.Debug.Log("Loaded texture '" + path + "'");
        }
        return retVal;
    }
    public static UnityEngine.Texture GetChallengeInfoImage(string strPic) {
        string path = "ChallengeInfoPics/" + strPic;
        UnityEngine.Texture retVal = UnityEngine.Resources.Load<UnityEngine.Texture>(path);
        if (retVal == null)
        {
            UnityEngine.Debug.Log("*** FAILED TO LOAD '" + path + "' ***");
            // Unlike the character loader, a missing image falls back to a shared "Missing"
            // texture in the same folder.
            retVal = UnityEngine.Resources.Load<UnityEngine.Texture>("ChallengeInfoPics/Missing");
        }
        else {
            UnityEngine.Debug.Log("Loaded texture '" + path + "'");
        }
        return retVal;
    }

    public static UnityEngine.Texture GetInterstitialImage(string strPic) {
        string path = "InterstitialPics/" + strPic;
        UnityEngine.Texture retVal = UnityEngine.Resources.Load<UnityEngine.Texture>(path);
        if (retVal == null) {
            UnityEngine.Debug.Log("*** FAILED TO LOAD '" + path + "' ***");
            // Same fallback as for challenge images, using this folder's "Missing" texture.
            retVal = UnityEngine.Resources.Load<UnityEngine.Texture>("InterstitialPics/Missing");
        }
        else {
            UnityEngine.Debug.Log("Loaded texture '" + path + "'");
        }
        return retVal;
    }

}
