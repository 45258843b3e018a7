using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// The levels the game loads, as Unity would load them (the host's part): the OBB boot scene the app starts in,
/// "BootScene" (the app's managers and the front end), "FrontEnd", and a challenge's level (its GetLevelID(): Barn,
/// Street...), the mission scene. A level asked for with Application.LoadLevel is loaded after the frame: the scene's
/// objects go (Host.UnloadScene), those kept with DontDestroyOnLoad stay, then the level is built.
/// </summary>
public static partial class FrontEndScene
{
	// The screens the mission opens: the perk select and what it opens, and the achievement pop-up.
	static readonly string[] s_MissionScreens = { "Dialog_PerkSelect", "RefillEnergy", "ShopSelect", "GoldShop", "CoinShop", "GetMoreCurrency",
		"MessageBox", "Dialog_MessageBoxMedium", "Dialog_MessageBoxLarge", "Dialog_Achievement" };

	static void LoadLevel()
	{
		string strLevel = Host.s_sLevelToLoad;
		Host.s_sLevelToLoad = null;
		Host.UnloadScene();
		Debug.Log("Host: loading level '" + strLevel + "'");
		if (strLevel == "BootScene")
		{
			Build();
		}
		else if (strLevel == "FrontEnd")
		{
			BuildFrontEnd();
		}
		else
		{
			BuildMission();
		}
	}

	// The first scene: PTOBBManager with its loading, download-prompt and restart-prompt screens, the prompts' buttons
	// wired to it.
	public static GameObject Boot()
	{
		GameObject root = new GameObject("[OBB]");
		root.SetActive(false);
		PTOBBManager manager = root.AddComponent<PTOBBManager>();
		manager.m_LoadingOBBScreen = NewChild(root, "LoadingOBBScreen");
		manager.m_PromptOBBScreen = NewChild(root, "PromptOBBScreen");
		manager.m_PromptRestartScreen = NewChild(root, "PromptRestartScreen");
		Wire(NewChild(manager.m_PromptOBBScreen, "DownloadButton").AddComponent<UIScreenButton>(), root, "OnDownloadObbButtonClicked");
		Wire(NewChild(manager.m_PromptRestartScreen, "RestartButton").AddComponent<UIScreenButton>(), root, "OnPromptRestartOBBButtonClicked");
		foreach (Transform screen in root.transform)
		{
			screen.gameObject.SetActive(false);
		}
		root.SetActive(true);
		return root;
	}

	// The mission scene: the in-game UI root with its screens, Gameplay with its camera and HUD (pop-up messages, pause
	// panel, pause and grenade buttons), GlobalPrefabs with the grenade.
	static void BuildMission()
	{
		GameObject ui = new GameObject("[InGameUI]");
		ui.SetActive(false);
		AddScreens(ui, strName => s_MissionScreens.Contains(strName));
		ui.SetActive(true);

		GameObject root = new GameObject("Gameplay");
		root.SetActive(false);
		Gameplay game = root.AddComponent<Gameplay>();
		game.m_UIRoot = ui;
		game.m_Camera = NewChild(root, "Camera").AddComponent<Camera>();
		HUD hud = NewChild(root, "HUD").AddComponent<HUD>();
		game.m_HUD = hud;
		hud.m_3DRoot = NewChild(hud.gameObject, "HUD3D");
		hud.m_3DRoot.AddComponent<UIRoot>();
		GameObject popUp = NewChild(NewChild(hud.m_3DRoot, "HUD_PopUpMessage"), "HUD_Panel_PopUpMessage");
		popUp.AddComponent<UIPanel>();
		NewChild(popUp, "Label_PopUpMessage").AddComponent<UILabel>();
		NewChild(popUp, "PopUpMessageFrame").AddComponent<UISprite>();
		hud.m_PausePanel = NewChild(hud.m_3DRoot, "PausePanel");
		NewChild(hud.m_3DRoot, "PauseButton").AddComponent<PauseButtonPressed>();
		Wire(NewChild(hud.m_3DRoot, "GrenadeButton").AddComponent<UIScreenButton>(), hud.gameObject, "ThrowGrenade");

		GameObject grenade = new GameObject("Grenade");
		grenade.SetActive(false);
		grenade.AddComponent<Rigidbody>();
		grenade.AddComponent<Renderer>();
		grenade.AddComponent<Collider>();
		GameObject explosion = NewChild(grenade, "Explosion");
		explosion.SetActive(false);
		grenade.AddComponent<Grenade>().m_BoomAudioSource = explosion.AddComponent<AudioSource>();
		NewChild(root, "GlobalPrefabs").AddComponent<GlobalPrefabs>().m_Prefabs = new[] { grenade };
		root.SetActive(true);
	}

	// With no screen up: the boot scene's shown screens, or the mission's state as the HUD shows it; then the buttons
	// that can be tapped and the labels outside the screens.
	static void DescribeLevel(StringBuilder sb)
	{
		PTOBBManager obb = UnityEngine.Object.FindObjectsOfType<PTOBBManager>().FirstOrDefault();
		if (obb != null)
		{
			sb.AppendLine("Boot: " + string.Join(", ", obb.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.name)));
		}
		Gameplay game = Gameplay.GetInstance();
		if (game != null)
		{
			HUD hud = game.GetHUD();
			GameDataPerks perks = GameData.GetInstance().GetPerkData();
			sb.AppendLine("Mission: " + GameData.GetInstance().GetCurrentChallenge().GetID() + (game.IsPaused() ? " (paused)" : " (running)") + ", perks: "
				+ string.Join(", ", Enumerable.Range(0, (int)EPerk.Count).Where(i => hud.GetPerkCount((EPerk)i) > 0).Select(i => perks.GetPerk((EPerk)i).GetName() + " x" + hud.GetPerkCount((EPerk)i))));
		}
		List<Transform> aOutside = AllTransforms().Where(t => t.gameObject.activeInHierarchy && !UnderScreen(t)).ToList();
		sb.AppendLine("Buttons: " + string.Join(", ", aOutside.Where(t => t.GetComponents<MonoBehaviour>().Any(IsButton)).Select(t => t.name)));
		DescribeLabels(sb, aOutside.Select(t => t.GetComponent<UILabel>()).Where(l => l != null));
	}
}
