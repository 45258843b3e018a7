/*
 * Drives HUD and gameplay pieces of the first mission frame by frame: reticles, bullet holes,
 * score floaters, pop-up messages, the mini dialog, grenades, pause and the results tween
 * sequencer. Build starts the mission through the front end. Child and Reticle assemble objects by
 * hand under the HUD's 3D root. Run advances the Host in fixed 0.02 s steps, so each expected
 * alpha and position follows from whole 20 ms frames.
 */
using System;
using UnityEngine;
using Xunit;

public class HudTests
{
	// The first mission as the host loads it (Gameplay with its camera at the origin, looking down +z, the HUD and the
	// in-game UI) of a release build, the perks picked on the perk select, the intro running.
	internal static HUD Build(params string[] aPerks)
	{
		TestGame.Start();
		// With debug info off, Start on a new game goes straight to the perk select, where the
		// given perk items are tapped before Continue.
		Globals.SetDebugInfoEnabled(false);
		TestGame.Tap("StartButtonPressed");
		Array.ForEach(aPerks, TestGame.Tap);
		TestGame.Tap("ContinueButtonPressed");
		return Gameplay.GetInstance().GetHUD();
	}

	internal static GameObject Child(GameObject parent, string strName)
	{
		GameObject go = new GameObject(strName);
		go.transform.parent = parent.transform;
		return go;
	}

	internal static void Run(float fSeconds)
	{
		// The step count is rounded, not truncated, so 0.1 s gives 5 frames and 1.02 s gives 51.
		for (int i = 0; i < Math.Round(fSeconds / 0.02f); i++)
		{
			Host.Frame(0.02f);
		}
	}

	// A reticle on the HUD as its prefab holds it, put up at a point.
	static HUDCrosshair Reticle(HUD hud, Type type, Vector3 vPos)
	{
		GameObject go = Child(hud.Get3DRoot(), type.Name);
		// The object stays inactive while its sprites and component are wired and is activated
		// afterwards. The switch fills the sprite fields of each known subtype; the base
		// HUDCrosshair gets none.
		go.SetActive(false);
		UISprite sprite = Child(go, "Sprite").AddComponent<UISprite>(), other = Child(go, "Other").AddComponent<UISprite>();
		HUDCrosshair crosshair = (HUDCrosshair)go.AddComponent(type);
		switch (crosshair)
		{
			case HUDCrosshair_Basic basic: basic.CrosshairSprite = sprite; basic.InnerSprite = other; break;
			case HUDCrosshair_Shotgun shotgun: shotgun.CrosshairSprite = sprite; shotgun.Corners = new[] { other }; break;
			case HUDCrosshair_MachineGun mg: mg.SpritesToAlpha = new[] { sprite }; mg.RotationOrigin = sprite.gameObject; mg.DashesOrigin = other.gameObject; break;
			case HUDCrosshair_BulletHole hole: hole.BulletHoleSprite = sprite; break;
		}
		go.SetActive(true);
		crosshair.UpdateState(vPos, 1.0f);
		return crosshair;
	}

	[Theory]
	[InlineData(typeof(HUDCrosshair_Basic))]
	[InlineData(typeof(HUDCrosshair_Shotgun))]
	[InlineData(typeof(HUDCrosshair_MachineGun))]
	public void J39_Crosshair_FollowsUpdateState_FadesAndGoesWhenNoLongerUpdated(Type type)
	{
		HUD hud = Build();
		HUDCrosshair crosshair = Reticle(hud, type, new Vector3(10, 20, 0));
		UISprite sprite = crosshair.GetComponentInChildren<UISprite>();
		// Ten updates one unit apart move it from x=10 to x=20 while alpha stays 1. Once updates
		// stop, alpha reads 0.6 after 0.1 s, and the reticle is destroyed within 0.3 s.
		for (int i = 1; i <= 10; i++)
		{
			crosshair.UpdateState(new Vector3(10 + i, 20, 0), 0.0f);
			Host.Frame(0.02f);
		}
		Assert.Equal(new Vector3(20, 20, 0), crosshair.transform.localPosition);
		Assert.Equal(1.0f, sprite.alpha, 2);
		Run(0.1f);
		Assert.Equal(0.6f, sprite.alpha, 2);
		Run(0.2f);
		// Unity's overloaded == makes a destroyed component equal null, which is why Assert.True
		// is used rather than Assert.Null.
		Assert.True(crosshair == null);
		Assert.Empty(hud.Get3DRoot().GetComponentsInChildren<HUDCrosshair>());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J39_Reticle_KeptUpByUpdateState_StaysUntilNoLongerUpdated()
	{
		HUD hud = Build();
		HUDCrosshair crosshair = Reticle(hud, typeof(HUDCrosshair), Vector3.zero);
		// 75 frames (1.5 s) of updates keep the plain reticle alive; 51 frames after the last
		// update it is gone.
		for (int i = 0; i < 75; i++)
		{
			crosshair.UpdateState(Vector3.zero, 1.0f);
			Host.Frame(0.02f);
		}
		Assert.True(crosshair != null);
		Run(1.02f);
		Assert.True(crosshair == null);
	}

	[Fact]
	public void J39_BulletHole_FadesOutInHalfASecond()
	{
		HUD hud = Build();
		HUDCrosshair hole = Reticle(hud, typeof(HUDCrosshair_BulletHole), new Vector3(5, 5, 0));
		// Thirteen frames in, alpha is 0.48, that is 1 - 0.26/0.5, a linear fade over half a
		// second. Thirteen more frames pass 0.5 s and it is destroyed, never having moved.
		Run(0.26f);
		Assert.Equal(new Vector3(5, 5, 0), hole.transform.localPosition);
		Assert.Equal(0.48f, hole.GetComponentInChildren<UISprite>().alpha, 2);
		Run(0.26f);
		Assert.True(hole == null);
	}

	[Fact]
	public void J40_ScoreFloater_RisesFromItsWorldPoint_FadesAndReturnsToThePool()
	{
		HUD hud = Build();
		GameObject prefab = new GameObject("ScoreFloater");
		prefab.SetActive(false);
		prefab.AddComponent<HUDScoreFloater>().m_LabelObj = Child(prefab, "Label");
		prefab.transform.GetChild(0).gameObject.AddComponent<UILabel>();
		PTPool pool = PTPoolManager.GetPool(prefab, 8, hud.Get3DRoot().transform);
		Func<Vector3, string, HUDScoreFloater> show = (vWorldPos, strText) =>
		{
			HUDScoreFloater shown = pool.Alloc(Vector3.zero, Quaternion.identity).GetComponent<HUDScoreFloater>();
			shown.Init(vWorldPos, strText);
			return shown;
		};
		HUDScoreFloater floater = show(new Vector3(1, 0, 5), "+100");
		UILabel label = floater.m_LabelObj.GetComponent<UILabel>();
		Assert.Equal("+100", label.text);
		// A world point 1 right and 5 ahead of the camera at the origin lands about 124.7 units
		// right of centre, at height 0.
		Assert.Equal(124.7f, floater.transform.localPosition.x, 0);
		Assert.Equal(0.0f, floater.transform.localPosition.y, 1);
		// It rises 50 units in 0.5 s at full alpha, then is half faded 0.25 s later. By 1.05 s it
		// is back in the pool, so the next show reuses the same instance while "other" is still
		// active.
		Run(0.5f);
		Assert.Equal(50.0f, floater.transform.localPosition.y, 0);
		Assert.Equal(1.0f, label.alpha, 2);
		Run(0.25f);
		Assert.Equal(0.5f, label.alpha, 1);
		HUDScoreFloater other = show(new Vector3(0, 0, 5), "+50");
		Assert.NotSame(floater, other);
		Run(0.3f);
		Assert.False(floater.gameObject.activeSelf);
		Assert.True(other.gameObject.activeSelf);
		Assert.Same(floater, show(new Vector3(0, 0, 5), "+10"));
		Assert.Equal("+10", label.text);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J41_PopUpMessages_QueueUpdateTheShownIdBounceInAndFadeOut()
	{
		HUD hud = Build();
		GameObject popup = SceneUtil.FindChildGameObject(hud.Get3DRoot(), "HUD_PopUpMessage");
		UIPanel panel = popup.GetComponentsInChildren<UIPanel>(true)[0];
		UILabel label = popup.GetComponentsInChildren<UILabel>(true)[0];
		Assert.False(popup.activeSelf);
		// "3X COMBO", sent while "2X COMBO" is up with the same id, replaces its text in place.
		// "4X COMBO", sent 1.3 s in, shows only after the queued "HEADSHOT". The popup is inactive
		// once all three have faded.
		hud.ShowMessage("2X COMBO", "combo");
		hud.ShowMessage("HEADSHOT");
		Run(0.1f);
		Assert.True(popup.activeSelf);
		Assert.Equal("2X COMBO", label.text);
		Assert.Equal(0.5f, panel.alpha, 1);
		hud.ShowMessage("3X COMBO", "combo");
		Run(1.2f);
		Assert.Equal("3X COMBO", label.text);
		Assert.Equal(0.67f, panel.alpha, 1);
		Assert.InRange(panel.transform.localScale.x, 0.7f, 0.9f);
		hud.ShowMessage("4X COMBO", "combo");
		Run(0.2f);
		Assert.Equal("HEADSHOT", label.text);
		Assert.InRange(panel.alpha, 0.1f, 0.9f);
		Run(1.5f);
		Assert.Equal("4X COMBO", label.text);
		Run(1.5f);
		Assert.False(popup.activeSelf);
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J42_MiniDialogPopup_ShowsQuotedTextAndFace_TweensOutOnHide()
	{
		HUD hud = Build();
		GameObject go = Child(hud.Get3DRoot(), "MiniDialog");
		go.SetActive(false);
		HUDMiniDialogPopup dialog = go.AddComponent<HUDMiniDialogPopup>();
		dialog.m_Text = Child(go, "Text").AddComponent<UILabel>();
		dialog.m_FaceTexture = Child(go, "Face").AddComponent<UITexture>();
		dialog.m_Tweeners = Child(go, "Tweeners");
		UIPanel panel = dialog.m_Tweeners.AddComponent<UIPanel>();
		TweenAlpha fade = dialog.m_Tweeners.AddComponent<TweenAlpha>();
		fade.from = 0.0f;
		fade.duration = 0.3f;
		Texture face = new Texture2D(2, 2);
		// Show wraps the text in double quotes, sets the face and fades the panel from 0 to 1 over
		// 0.3 s. Hide(false) fades back out and keeps the dialog active until the fade ends, then
		// clears the face. Hide(true) closes it at once.
		dialog.Show("Watch out!", face);
		Assert.True(dialog.IsActive());
		Assert.Equal("\"Watch out!\"", dialog.m_Text.text);
		Assert.Same(face, dialog.m_FaceTexture.mainTexture);
		Assert.Equal(0.0f, panel.alpha, 2);
		Run(0.4f);
		Assert.Equal(1.0f, panel.alpha, 2);
		dialog.Hide(false);
		Run(0.1f);
		Assert.True(dialog.IsActive());
		Assert.InRange(panel.alpha, 0.4f, 0.8f);
		Run(0.3f);
		Assert.False(dialog.IsActive());
		Assert.Null(dialog.m_FaceTexture.mainTexture);
		dialog.Show("Again", face);
		dialog.Hide(true);
		Assert.False(dialog.IsActive());
		Assert.Empty(Host.s_aExceptions);
	}

	static PTShootableGameObject Zombie(float fX, float fHitPoints)
	{
		GameObject go = new GameObject("Zombie");
		go.transform.position = new Vector3(fX, 0, 8);
		go.AddComponent<Renderer>();
		PTShootableGameObject zombie = go.AddComponent<PTShootableGameObject>();
		zombie.m_fHitPoints = fHitPoints;
		return zombie;
	}

	// Aims at the zombie under the pointer and taps the grenade button; the test lets the grenade land where it aims
	// (no physics here).
	static Grenade Throw(PTShootableGameObject target)
	{
		Host.SetMouse(Gameplay.GetInstance().GetCamera().WorldToScreenPoint(target.transform.position), false);
		Assert.Null(FrontEndScene.Tap("GrenadeButton"));
		Grenade grenade = Assert.Single(UnityEngine.Object.FindObjectsOfType<Grenade>());
		Vector3 vAim = target.transform.position - grenade.transform.position, vVelocity = grenade.rigidbody.velocity;
		// Equal x/z ratios show the throw heads along the aim line, and a positive y shows it is
		// lobbed. The grenade is then placed on the target and sent a collision by hand.
		Assert.Equal(vAim.x / vAim.z, vVelocity.x / vVelocity.z, 3);
		Assert.True(vVelocity.y > 0.0f);
		grenade.transform.position = target.transform.position;
		grenade.SendMessage("OnCollisionEnter", new Collision());
		return grenade;
	}

	[Fact]
	public void J43_Grenade_AimedAtTheZombieUnderThePointer_ExplodesWithThePerksDamage_BackToThePool()
	{
		HUD hud = Build("PerkItem2");
		float fDamage = GameData.GetInstance().GetPerkStatValue(EPerk.Grenades, EPerkStat.Damage);
		// "hit" has exactly the perk's damage; "near", 5.5 units away, and "far", 6.25 away, each
		// have 0.6 of it. The blast is expected to kill "near" but not "far".
		PTShootableGameObject hit = Zombie(0.0f, fDamage), near = Zombie(-5.5f, fDamage * 0.6f), far = Zombie(6.25f, fDamage * 0.6f);
		Host.Frame(0.02f);
		Grenade grenade = Throw(hit);
		// Two grenades came with the perk: one after this throw, none after the second.
		Assert.Equal(1, hud.GetPerkCount(EPerk.Grenades));
		// The explosion comes between 0.7 and 0.9 s after the collision; it hides the renderer and
		// turns on the first child. Four seconds later the grenade is back in the pool, and the
		// next throw reuses it.
		Run(0.7f);
		Assert.True(hit.gameObject.activeSelf);
		Run(0.2f);
		Assert.False(hit.gameObject.activeSelf);
		Assert.False(near.gameObject.activeSelf);
		Assert.True(far.gameObject.activeSelf);
		Assert.False(grenade.renderer.enabled);
		Assert.True(grenade.transform.GetChild(0).gameObject.activeSelf);
		Run(4.0f);
		Assert.False(grenade.gameObject.activeSelf);
		Assert.Same(grenade, Throw(far));
		Assert.True(grenade.renderer.enabled);
		Run(1.0f);
		Assert.False(far.gameObject.activeSelf);
		Assert.Equal(0, hud.GetPerkCount(EPerk.Grenades));
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J43_GrenadeAim_SnapsToAZombieNearThePointer_ElseAimsAlongThePointerRay()
	{
		Build();
		PTShootableGameObject zombie = Zombie(2.0f, 10.0f);
		Host.Frame(0.02f);
		Vector3 vScreen = Gameplay.GetInstance().GetCamera().WorldToScreenPoint(zombie.transform.position);
		GrenadeAimingSystem aim = new GrenadeAimingSystem();
		// a near miss snaps within 175 pixels of the target on a 640-pixel-high screen, 197 on this 720-pixel one
		Host.SetMouse(vScreen + new Vector3(200, 0, 0), false);
		aim.UpdateTarget();
		Assert.Equal(zombie.transform.position, aim.m_vTarget);
		// Away from any zombie, the aim follows the pointer ray: the bottom of the screen gives a
		// point 3 to 4 units ahead, the top one 12 to 16 ahead.
		Host.SetMouse(new Vector3(vScreen.x - 400, 0, 0), false);
		aim.UpdateTarget();
		Assert.True(aim.m_bHasTarget && aim.m_vTarget.x < 0.0f);
		Assert.InRange(aim.m_vTarget.z, 3.0f, 4.0f);
		Host.SetMouse(new Vector3(vScreen.x - 400, Screen.height, 0), false);
		aim.UpdateTarget();
		Assert.InRange(aim.m_vTarget.z, 12.0f, 16.0f);
	}

	// Throw's velocity under Unity's gravity, stepped frame by frame (no physics here): the grenade comes down on its target.
	[Theory]
	[InlineData(8.0f, 0.0f)]
	[InlineData(18.0f, 0.0f)]
	[InlineData(8.0f, 2.0f)]
	public void GrenadeThrow_LandsOnItsTarget_LevelOrAbove(float fDistance, float fHeight)
	{
		Host.Reset();
		Grenade grenade = new GameObject("Grenade").AddComponent<Grenade>();
		grenade.gameObject.AddComponent<Rigidbody>();
		Vector3 vAt = new Vector3(1.0f, fHeight, fDistance), vPos = Vector3.zero, vLast;
		grenade.Throw(vPos, vAt);
		Vector3 vVelocity = grenade.rigidbody.velocity;
		float fStep = Time.fixedDeltaTime;
		// Each step applies exact constant-acceleration motion over fixedDeltaTime. The loop stops
		// at the first step that is falling and below fHeight. The landing point is then
		// interpolated linearly between the last two positions at that height and must lie within
		// 0.03 of the target.
		do
		{
			vLast = vPos;
			vPos += vVelocity * fStep + Physics.gravity * (0.5f * fStep * fStep);
			vVelocity += Physics.gravity * fStep;
		}
		while (vVelocity.y > 0.0f || vPos.y > fHeight);
		Vector3 vLanding = vLast + (vPos - vLast) * ((vLast.y - fHeight) / (vLast.y - vPos.y));
		Assert.InRange((vLanding - vAt).magnitude, 0.0f, 0.03f);
	}

	[Fact]
	public void J44_PauseButton_PausesAndResumes_NotWhileAModalDialogIsUp()
	{
		HUD hud = Build();
		TestGame.Tap("PauseButton");
		Assert.True(Gameplay.GetInstance().IsPaused());
		// Pausing sets timeScale to 0 and shows the pause panel. A second tap, through
		// FrontEndScene.Tap, which returns null when the tap is taken, resumes at full speed.
		Assert.Equal(0.0f, Time.timeScale);
		Assert.True(hud.m_PausePanel.activeSelf);
		Assert.Null(FrontEndScene.Tap("PauseButton"));
		TestGame.Frames(30);
		Assert.Equal("30", FPSCounter.GetInstance().label.text);
		Assert.Equal(1.0f, Time.timeScale);
		Assert.False(hud.m_PausePanel.activeSelf);
		UIScreen_Dialog_MessageBox.GetInstance().ShowMessageBox("T", "B", EMessageBoxButtons.OkOnly, null, SoundManager.ESound.UI_Navigate);
		TestGame.Frames(30);
		Assert.Equal("MessageBox", TestGame.Modal());
		// With a modal message box up, the pause button leaves the game running.
		TestGame.Tap("PauseButton");
		Assert.Equal(1.0f, Time.timeScale);
		Assert.False(hud.m_PausePanel.activeSelf);
		Assert.Empty(Host.s_aExceptions);
	}

	static TweenSequencer Sequencer(out GameObject[] aItems, out UIButton button)
	{
		return Sequencer(Build().Get3DRoot(), false, out aItems, out button);
	}

	// The items under a root; bNullEntry: the list ends with an empty entry.
	static TweenSequencer Sequencer(GameObject root, bool bNullEntry, out GameObject[] aItems, out UIButton button)
	{
		GameObject go = Child(root, "Results");
		aItems = new GameObject[3];
		for (int i = 0; i < aItems.Length; i++)
		{
			aItems[i] = Child(go, "Item" + i);
			aItems[i].AddComponent<UISprite>();
			TweenAlpha fade = aItems[i].AddComponent<TweenAlpha>();
			fade.from = 0.0f;
			fade.duration = 0.3f;
		}
		button = Child(go, "Continue").AddComponent<UIButton>();
		TweenSequencer seq = go.AddComponent<TweenSequencer>();
		seq.m_TweenObjects = bNullEntry ? new[] { aItems[0], aItems[1], aItems[2], null } : aItems;
		seq.m_ButtonsLockedDuringTween = new[] { button.gameObject };
		Host.Frame(0.02f);
		seq.Play();
		Assert.All(aItems, o => Assert.False(o.activeSelf));
		Assert.False(button.isEnabled);
		Run(0.4f);
		Assert.True(aItems[0].activeSelf);
		Assert.False(aItems[1].activeSelf);
		return seq;
	}

	[Fact]
	public void J45_TweenSequencer_RevealsInTurn_ThenUnlocksTheButtons()
	{
		TweenSequencer seq = Sequencer(out GameObject[] aItems, out UIButton button);
		// Items appear about 0.3 s apart, each fade's duration, and the button unlocks only once
		// the last fade has finished.
		Run(0.3f);
		Assert.True(aItems[1].activeSelf);
		Assert.False(aItems[2].activeSelf);
		Run(0.3f);
		Assert.True(aItems[2].activeSelf);
		Assert.False(button.isEnabled);
		Run(0.3f);
		Assert.Equal(1.0f, aItems[2].GetComponent<UISprite>().alpha, 2);
		Assert.True(button.isEnabled);
		Assert.True(seq.IsFinished());
		Assert.False(seq.WasSkipped());
	}

	// On the front end there is no Gameplay; an empty entry in the list is passed over.
	[Fact]
	public void J45_TweenSequencer_WithoutGameplay_PassesAnEmptyEntry_ThenUnlocksTheButtons()
	{
		TestGame.Start();
		TweenSequencer seq = Sequencer(UIScreenManager.GetInstance().GetCurrentScreen().gameObject, true, out GameObject[] aItems, out UIButton button);
		Run(0.8f);
		Assert.True(aItems[2].activeSelf);
		Assert.True(button.isEnabled);
		Assert.True(seq.IsFinished());
		Assert.Empty(Host.s_aExceptions);
	}

	[Fact]
	public void J45_TweenSequencer_TapSkipsToTheEnd_ButtonsUnlockOnRelease()
	{
		TweenSequencer seq = Sequencer(out GameObject[] aItems, out UIButton button);
		// Pressing completes every fade at once and marks the sequence skipped. The buttons stay
		// locked until the press is released.
		Host.SetMouse(Vector3.zero, true);
		Host.Frame(0.02f);
		Assert.All(aItems, o => Assert.Equal(1.0f, o.GetComponent<UISprite>().alpha, 2));
		Assert.True(seq.WasSkipped());
		Assert.False(button.isEnabled);
		Host.SetMouse(Vector3.zero, false);
		Host.Frame(0.02f);
		Assert.All(aItems, o => Assert.True(o.activeSelf));
		Assert.True(button.isEnabled);
		Assert.Empty(Host.s_aExceptions);
	}
}
