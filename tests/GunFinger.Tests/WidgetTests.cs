/*
 * Exercises small UI components one at a time, outside any screen. Make builds each one on an
 * inactive object so its fields are set before Awake, and Host.Frame or HudTests.Run advance time.
 * The asserts pin down pulse and spin rates, inherited colours, handle placement, clip ranges,
 * shadow flags, performance-based hiding, button notices and animation timing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class WidgetTests
{
	// A widget's object, its components added while inactive (fields set before Awake), then activated.
	static GameObject Make<T>(Action<T> set) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name);
		go.SetActive(false);
		set(go.AddComponent<T>());
		go.SetActive(true);
		return go;
	}

	static float Spun(GameObject go, float fFrom)
	{
		// Gives the signed turn since fFrom, folded into -180 to 180 so a wrap past 360 still
		// reads small: 10 from 350 gives (10 - 350 + 540) % 360 - 180 = 20.
		return (go.transform.localRotation.eulerAngles.z - fFrom + 540.0f) % 360.0f - 180.0f;
	}

	[Fact]
	public void J46_GlowPulse_Sparkle_NewOverlay_Animate()
	{
		TestGame.Start();
		UIWidget parent = new GameObject("Parent").AddComponent<UIWidget>();
		parent.alpha = 0.5f;
		UIWidget glow = Make<UIWidget>(w => w.gameObject.AddComponent<UIGlowPulse>().ParentWidget = parent).GetComponent<UIWidget>();
		UIWidget nag = Make<UIWidget>(w => w.gameObject.AddComponent<UIGlowPulse>().NagPulse = true).GetComponent<UIWidget>();
		UISprite spark = new GameObject("Spark").AddComponent<UISprite>();
		GameObject sparkle = Make<Sparkle>(s => { s.m_Sprite = spark; s.m_WaitMin = s.m_WaitMax = 2.0f; s.m_ScaleMin = s.m_ScaleMax = 2.0f; });
		GameObject text = new GameObject("New"), glow1 = new GameObject("G1"), glow2 = new GameObject("G2"), glow3 = new GameObject("G3");
		Make<NewOverlay>(o => { o.m_NewText = text; o.m_Glow1 = glow1; o.m_Glow2 = glow2; o.m_Glow3 = glow3; });
		Host.Frame(0.02f);
		float fGlow = glow.alpha, fAngle1 = glow1.transform.localRotation.eulerAngles.z, fAngle2 = glow2.transform.localRotation.eulerAngles.z, fAngle3 = glow3.transform.localRotation.eulerAngles.z;
		HudTests.Run(0.5f);
		// After half a second, the glow's alpha and its starting alpha add up to the parent's 0.5;
		// after a full second it is back where it began.
		Assert.Equal(0.5f, fGlow + glow.alpha, 2);
		// Over 0.5 s the three glows turned -17.5, 21 and 12.25 degrees, that is -35, 42 and 24.5
		// degrees per second.
		Assert.Equal(-17.5f, Spun(glow1, fAngle1), 1);
		Assert.Equal(21.0f, Spun(glow2, fAngle2), 1);
		Assert.Equal(12.25f, Spun(glow3, fAngle3), 1);
		HudTests.Run(0.5f);
		Assert.Equal(fGlow, glow.alpha, 2);
		Assert.False(spark.enabled);
		HudTests.Run(1.1f);
		// The spark waits its fixed 2 s: it is off at about 1.02 s and on at about 2.12 s, with
		// its scale twice its alpha.
		Assert.True(spark.enabled);
		Assert.InRange(spark.alpha, 0.2f, 0.9f);
		Assert.Equal(2.0f * spark.alpha, sparkle.transform.localScale.x, 3);
		HudTests.Run(0.7f);
		Assert.False(spark.enabled);
		float fMin = 2.0f, fMax = 0.0f;
		int iGlowing = 0;
		// Seventy steps of 0.1 s cover seven seconds: the New text's scale must range from 0.9 to
		// 1.1, and the nag glow must be lit in 14 to 21 of the samples.
		for (int i = 0; i < 70; i++)
		{
			HudTests.Run(0.1f);
			fMin = Mathf.Min(fMin, text.transform.localScale.x);
			fMax = Mathf.Max(fMax, text.transform.localScale.x);
			iGlowing += nag.alpha > 0.01f ? 1 : 0;
		}
		Assert.Equal(0.9f, fMin, 2);
		Assert.Equal(1.1f, fMax, 2);
		Assert.InRange(iGlowing, 14, 21);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J46_InheritColor_And_ProgressBarHandle_FollowTheirSource()
	{
		TestGame.Start();
		UIWidget parent = new GameObject("Parent").AddComponent<UIWidget>();
		UIWidget child = Make<UIWidget>(w => { UIInheritColor c = w.gameObject.AddComponent<UIInheritColor>(); c.ParentWidget = parent; c.BaseColor = new Color(1, 0.5f, 0.5f, 1); c.m_fInheritPercent = 0.5f; }).GetComponent<UIWidget>();
		parent.color = new Color(0, 1, 0, 1);
		Host.Frame(0.02f);
		// The expected colour is the base blended halfway toward base times parent: red goes from
		// 1 toward 0 to give 0.5, green stays 0.5, and blue goes from 0.5 toward 0 to give 0.25.
		Assert.Equal(new Color(0.5f, 0.5f, 0.25f, 1), child.color);
		child.color = Color.red;
		// With the parent unchanged, a colour set directly on the child is left alone.
		Host.Frame(0.02f);
		Assert.Equal(Color.red, child.color);
		UIProgressBar bar = new GameObject("Bar").AddComponent<UIProgressBar>();
		bar.value = 0.25f;
		UISprite handle = new GameObject("Handle").AddComponent<UISprite>(), fill = new GameObject("Fill").AddComponent<UISprite>();
		handle.transform.localPosition = new Vector3(7, 3, 0);
		fill.width = 200;
		Make<ProgressBarHandle>(h => { h.ProgressBar = bar; h.Handle = handle; h.Foreground = fill; });
		// The handle is placed on activation, before any frame: x is (value - 0.5) times the fill
		// width, so (0.25 - 0.5) × 200 = -50 and later (1 - 0.5) × 200 = 100, while y keeps 3.
		Assert.Equal(new Vector3(-50, 3, 0), handle.transform.localPosition);
		bar.value = 1.0f;
		Host.Frame(0.02f);
		Assert.Equal(new Vector3(100, 3, 0), handle.transform.localPosition);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J46_ScrollViewAnchor_FitsTheClipRangeToTheScreenAndTheGrid()
	{
		TestGame.Start();
		UIRoot root = new GameObject("Root").AddComponent<UIRoot>();
		GameObject go = Make<UIPanel>(p => p.gameObject.AddComponent<FrontEndScrollViewAnchor>().m_UIRoot = root);
		go.GetComponent<FrontEndScrollViewAnchor>().m_bResizeY = true;
		Host.Frame(0.02f);
		UIPanel panel = go.GetComponent<UIPanel>();
		Assert.Equal(1276.0f, panel.clipRange.z);
		Screen.width = 960;
		Host.Frame(0.02f);
		// On a 960-wide screen the clip width is 956, four less than the screen width, and the
		// clip height is 540.
		Assert.Equal(956.0f, panel.clipRange.z);
		Assert.Equal(540.0f, panel.clipRange.w);
		GameObject grid = HudTests.Child(go, "Grid");
		grid.AddComponent<UIGrid>();
		HudTests.Child(grid, "Item").AddComponent<UIWidget>().width = 300;
		go.GetComponent<FrontEndScrollViewAnchor>().ForceRecalc();
		// Once the grid holds a 300-wide item, a forced recalculation sizes the clip width to the
		// item instead of the screen.
		Assert.Equal(300.0f, panel.clipRange.z);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J46_ZeroPanelAlpha_SplashTexture_ShadowSetup_OnLoad()
	{
		TestGame.Start();
		Assert.Equal(0.0f, Make<UIPanel>(p => p.gameObject.AddComponent<ZeroPanelAlpha>()).GetComponent<UIPanel>().alpha);
		UITexture splash = Make<UITexture>(t => t.gameObject.AddComponent<PlatformSplashScreen>()).GetComponent<UITexture>();
		Renderer plain = new GameObject("Zombie").AddComponent<Renderer>(), kept = new GameObject("Hero").AddComponent<Renderer>(), floor = new GameObject("Floor").AddComponent<Renderer>();
		kept.gameObject.tag = "DontDisableShadows";
		Make<ShadowSetup>(s => s.ShadowRecievers = new[] { floor.gameObject });
		Host.Frame(0.02f);
		Assert.Equal("Bravadex_Splash_Screen_Android", splash.mainTexture.name);
		// Renderers without the keep tag lose both shadow flags, tagged ones keep both, and the
		// listed receivers receive shadows but don't cast them.
		Assert.False(plain.castShadows || plain.receiveShadows);
		Assert.True(kept.castShadows && kept.receiveShadows);
		Assert.True(!floor.castShadows && floor.receiveShadows);
		Assert.Empty(Host.s_aExceptions);
	}

	[Theory]
	[InlineData(1536, false)]
	[InlineData(4096, true)]
	public void J46_DisableOnLowPerformanceDevices_HidesItsObjectBelowItsGPULevel(int iMemoryMB, bool bShown)
	{
		TestGame.Start();
		SystemInfo.s_iSystemMemoryMB = iMemoryMB;
		GameObject go = Make<DisableOnLowPerformanceDevices>(d => d.MinGPUPerformance = PerformanceManager.EPerformanceLevel.High);
		// 1536 MB falls short of the High level and hides the object, while 4096 MB keeps it
		// shown; the component ends up disabled in both cases.
		Assert.Equal(bShown, go.activeSelf);
		Assert.False(go.GetComponent<DisableOnLowPerformanceDevices>().enabled);
	}

	[Fact]
	public void J46_HoldableButton_And_UIButtonPressedNotifier()
	{
		TestGame.Start();
		GameObject go = Make<HoldableButton>(b => { });
		go.SendMessage("OnPress", true);
		Assert.True(go.GetComponent<HoldableButton>().Held);
		go.SendMessage("OnPress", false);
		Assert.False(go.GetComponent<HoldableButton>().Held);
		Make<UIButtonPressedNotifier>(n => { n.m_UIScreenName = "MainMenu"; n.m_ButtonName = "HWBack"; }).SendMessage("OnClick");
		// The notice the widget sends for the MainMenu HWBack button opens a message box after
		// some frames.
		TestGame.Frames(30);
		Assert.Equal("MessageBox", TestGame.Modal());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J46_TutorialPopupAnim_PlaysInRealTimeOnceTheScreenHasFadedIn()
	{
		TestGame.Start();
		UIScreenManager.GetInstance().ActivateScreen("Options", EUIScreenActivate.Normal);
		Host.Frame(0.02f);
		AnimationState state = new AnimationState();
		GameObject go = Make<Animation>(a => { a.m_aStates.Add(state); a.gameObject.AddComponent<TutorialPopupAnim>(); });
		int iFadeFrames = 0;
		for (; UIScreenManager.GetInstance().GetCurrentScreen().IsFading(); iFadeFrames++)
		{
			Host.Frame(0.02f);
		}
		Assert.InRange(iFadeFrames, 5, 30);
		// The animation's time stays at 0 while the options screen fades in.
		Assert.Equal(0.0f, state.time);
		HudTests.Run(0.5f);
		Assert.Equal(0.5f, state.time, 2);
		Assert.True(state.enabled && state.weight == 1.0f);
		go.SetActive(false);
		HudTests.Run(0.3f);
		go.SetActive(true);
		HudTests.Run(0.2f);
		// A time of 0.68, rather than the 1.0 a running clock would give, shows that the 0.3 s
		// spent inactive did not advance it.
		Assert.Equal(0.68f, state.time, 2);
		Assert.Empty(Host.s_aExceptions);
	}
}
