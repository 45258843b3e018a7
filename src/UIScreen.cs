/*
 * Defines the screen lifecycle states and the base screen that moves through them. The state field
 * gates input: CanProcessInput is true only in Active, and IsFading reports the fade states. A
 * fade-in ends without any callback: InternalProcess, called each frame, promotes FadingIn to
 * Active once no tweener in the list is running. The remaining members are small lookups by child
 * object name for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

public enum EUIScreenState
{
	Inactive,
	PreFadingIn,
	FadingIn,
	Active,
	ExitPending,
	FadingOut,
}

/// <summary>
/// Base of every front-end screen and dialog. UIScreenManager drives it through the Internal* calls:
/// InternalInit once (AddScreens), InternalEnter -> fade in -> Active, ExitPending -> InternalBeginExit -> fade out
/// -> InternalExit. The fades are the screen's m_Tweeners played forward (in) and in reverse (out).
/// </summary>
public class UIScreen : MonoBehaviour
{
	/// <summary>
	/// Null entries are skipped; with an empty list every fade counts as finished at once.
	/// </summary>
	public List<UITweener>		m_Tweeners			= new List<UITweener>();

	protected UIScreenManager	m_ScreenManager		= null;
	protected GameObject		m_uiRoot			= null;
	protected GameObject		m_screenRoot		= null;
	protected EUIScreenState	m_eState			= EUIScreenState.Inactive;

	static readonly Color		s_GreenUpgradeSegmentPulse	= new Color(0.45f, 1.0f, 0.3f, 1.0f);

	//-----------------------------------------------------
	// Overridables.

	public virtual void Init()
	{
	}

	public virtual void Enter()
	{
	}

	public virtual void Process(float fTimeStep)
	{
	}

	public virtual void Exit()
	{
	}

	public virtual void ButtonPressed(string strButton)
	{
	}

	// Another screen to enter instead of this one, or null.
	public virtual UIScreen RedirectOnEnter()
	{
		return null;
	}

	// True when the screen calls FadeIn() itself, later.
	public virtual bool DelayFadeIn()
	{
		return false;
	}

	public virtual void UpdateGlobalBarsOnFocus(EUIScreenActivate eActivateType)
	{
	}

	public virtual void UpdateGlobalBarsOnUnfocus(UIScreen newModal)
	{
	}

	//-----------------------------------------------------
	// MonoBehaviour (screens that need their own Awake hide this one).

	public void Awake()
	{
		// Gives a screen the manager and its root before InternalInit, which sets both again.
		m_ScreenManager = UIScreenManager.GetInstance();
		m_screenRoot = gameObject;
	}

	//-----------------------------------------------------
	// Called by UIScreenManager.

	public void InternalInit(GameObject uiRoot)
	{
		m_ScreenManager = UIScreenManager.GetInstance();
		m_uiRoot = uiRoot;
		m_screenRoot = gameObject;
		m_eState = EUIScreenState.Inactive;
		Init();
		// Init runs on the still-active object; the screen then stays hidden until InternalEnter.
		gameObject.SetActive(false);
	}

	public void Deinit()
	{
		m_eState = EUIScreenState.Inactive;
	}

	public void InternalEnter(EUIScreenActivate eActivateType)
	{
		gameObject.SetActive(true);
		// Set before Enter so that input is refused during Enter and while a DelayFadeIn screen
		// waits to call FadeIn.
		m_eState = EUIScreenState.PreFadingIn;
		Enter();
		UpdateGlobalBarsOnFocus(eActivateType);
		if (!DelayFadeIn())
		{
			FadeIn();
		}
	}

	public void InternalProcess(float fTimeStep)
	{
		// Checked before Process, so Process already sees Active on the frame the last tweener
		// stops.
		if (m_eState == EUIScreenState.FadingIn && !AnyTweenerRunning())
		{
			m_eState = EUIScreenState.Active;
		}
		Process(fTimeStep);
	}

	public void InternalBeginExit(EUIScreenActivate eActivateType, UIScreen nextScreen)
	{
		m_eState = EUIScreenState.FadingOut;
		foreach (UITweener t in m_Tweeners)
		{
			if (t != null)
			{
				t.Play(false);
				// Reset after Play restarts each tween from the start of the chosen direction, so
				// a fade cut short still runs in full.
				t.Reset();
			}
		}
	}

	public void InternalExit(EUIScreenActivate eActivateType)
	{
		// Exit runs first, while the state is still FadingOut and the object still active.
		Exit();
		m_eState = EUIScreenState.Inactive;
		gameObject.SetActive(false);
	}

	//-----------------------------------------------------
	// State.

	public void FadeIn()
	{
		m_eState = EUIScreenState.FadingIn;
		foreach (UITweener t in m_Tweeners)
		{
			if (t != null)
			{
				t.Play(true);
				t.Reset();
			}
		}
	}

	public bool IsFading()
	{
		if (m_eState == EUIScreenState.PreFadingIn)
		{
			return true;
		}
		// After the out-fade's tweeners stop this is false, though the state stays FadingOut until
		// InternalExit.
		return (m_eState == EUIScreenState.FadingIn || m_eState == EUIScreenState.FadingOut) && AnyTweenerRunning();
	}

	bool AnyTweenerRunning()
	{
		foreach (UITweener t in m_Tweeners)
		{
			// A tweener counts as running only while enabled and in an active hierarchy.
			if (t != null && t.enabled && t.gameObject.activeInHierarchy)
			{
				return true;
			}
		}
		return false;
	}

	public bool CanProcessInput()
	{
		return m_eState == EUIScreenState.Active;
	}

	public EUIScreenState GetState()
	{
		return m_eState;
	}

	public void SetState(EUIScreenState eState)
	{
		m_eState = eState;
	}

	public string GetName()
	{
		return gameObject.name;
	}

	//-----------------------------------------------------
	// Helpers.

	public void SetUILabelText(string strLabelName, string strText)
	{
		GameObject obj = SceneUtil.FindChildGameObject(gameObject, strLabelName);
		DebugUtil.Assert(obj != null, "UIScreen.SetUILabelText() - '" + strLabelName + "' not found in " + GetName());
		// A missing object is asserted on; it, or an object without a UILabel, is then skipped.
		UILabel label = (obj != null) ? obj.GetComponent<UILabel>() : null;
		if (label != null)
		{
			label.text = strText;
		}
	}

	public void SetUIObjectActive(string strObjectName, bool bActive, GameObject root)
	{
		GameObject obj = SceneUtil.FindChildGameObject((root != null) ? root : gameObject, strObjectName);
		if (obj != null)
		{
			NGUITools.SetActive(obj, bActive);
		}
	}

	public static Color GetGreenUpgradeSegmentPulse()
	{
		return s_GreenUpgradeSegmentPulse;
	}
}
