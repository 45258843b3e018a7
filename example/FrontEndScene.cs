using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Builds the front-end scene as Unity would load it: a UI root (UIRoot + FrontEnd) with one child per screen,
/// named by its screen name, and the screens' serialized fields filled with child objects holding the field's
/// component (tweeners are real TweenAlpha fades). The root is activated last, so Awake runs with the fields set.
/// The managers that live for the app (DontDestroyOnLoad) sit outside the root and stay when another level loads.
/// Buttons are wired to their targets as the prefabs wire them. Also the host's frames (with the level loads they ask
/// for), its taps (NGUI's click on a button object, or a method or button name sent to the current modal or screen)
/// and a text description of what is on screen. The other levels are in Levels.cs.
/// </summary>
public static partial class FrontEndScene
{
	// Screen classes whose screen name is not the class name without "UIScreen_".
	static readonly Dictionary<string, string[]> s_ScreenNames = new Dictionary<string, string[]>
	{
		{ "UIScreen_Dialog_MessageBox",			new[] { "MessageBox" } },
		{ "UIScreen_Dialog_GetMoreCurrency",	new[] { "GetMoreCurrency" } },
		{ "UIScreen_CurrencyShop",				new[] { "GoldShop", "CoinShop" } },
	};

	// Children found by name (SetUILabelText, SetUIObjectActive, SceneUtil.FindChildGameObject).
	static readonly Dictionary<string, string[]> s_NamedLabels = new Dictionary<string, string[]>
	{
		{ "Dialog_AchievementPrev",	new[] { "WindowTitle", "Message" } },
		{ "DevMenu",				new[] { "Label_Invincibility", "Label_DebugRendering", "Label_DebugInfo", "Label_ObjectPooling", "Label_LoRes", "AreaName", "LevelName", "ChallengeName", "LanguageName",
										"FrontEnd_DevMenu_UnlockProgression_InputBox", "FrontEnd_DevMenu_UnlockProgression_SearchResult_ID", "FrontEnd_DevMenu_UnlockProgression_SearchResult_Name" } },
		{ "MainMenu",				new[] { "DevMenuButton", "DevMenuLabel" } },
	};

	// Texts the prefabs give labels that the code never sets.
	static readonly Dictionary<string, string> s_Captions = new Dictionary<string, string>
	{
		{ "DevMenuLabel", "DEV MENU" },
	};

	// Children of a screen that carry a script of their own (panels and buttons with their own Update).
	static readonly Dictionary<string, string[]> s_ScreenPanels = new Dictionary<string, string[]>
	{
		{ "OnlineChallenges",		new[] { "OnlineChallengePanel_DailyChallenge", "OnlineChallengePanel_CoopChallenge" } },
		{ "ChallengeMap",			new[] { "OnlineChallengesButton" } },
		{ "DevMenu",				new[] { "PTBackEndAuthDebug" } },
	};

	// GameObject fields whose object carries a component the code looks up (templates are instantiated at run time).
	static readonly Dictionary<string, string> s_TemplateComponents = new Dictionary<string, string>
	{
		{ "m_PanelTemplate",				"ShopPanel" },
		{ "UIScreen_ShopSelect.m_PanelTemplate",	"ShopDealPanel" },
		{ "m_AchievementPanelTemplate",		"GlobalWPAchievementPanel" },
		{ "PerkItemTemplate",				"PerkPanel" },
		{ "m_PerformancePanel",				"PerformancePanel" },
		{ "m_ItemGameObject",				"ShopPanelAssetOveride" },
		{ "m_PinTemplate",					"UIScreenButton" },
		{ "m_AchievementsButton",			"UIScreenButton" },
		{ "m_LeaderboardsButton",			"UIScreenButton" },
		{ "m_OKButton",						"UIScreenButton" },
		{ "m_InviteFriends",				"UIScreenButton" },
		{ "m_LoginFacebook",				"UIScreenButton" },
		{ "m_MainButton",					"UIScreenButton" },
		{ "SelectButton",					"UIScreenButton" },
	};

	// Buttons the scene wires to a method of their owner (the screen or panel holding the field), by "Owner.field" or field.
	static readonly Dictionary<string, string> s_ButtonFunctions = new Dictionary<string, string>
	{
		{ "m_MoreGamesButton",								"MoreGamesButtonPressed" },
		{ "MiniShopPanel.m_MainButton",						"PurchasePressed" },
		{ "OnlineChallengePanel_DailyChallenge.m_PlayButton",	"OnPlayPressed" },
		{ "OnlineChallengePanel_DailyChallenge.m_PlayImageButton",	"OnPlayPressed" },
		{ "OnlineChallengePanel_CoopChallenge.m_PlayButton",	"OnPlayPressed" },
		{ "OnlineChallengePanel_CoopChallenge.m_PlayImageButton",	"OnPlayPressed" },
		{ "ShopDealPanel.m_StandardElements",				"GetMorePressed" },
		{ "ShopDealPanel.m_ImageButton",					"PurchasePressed" },
		{ "PerkPanel.SelectButton",							"SelectButtonPressed" },
		{ "PerkPanel.DeselectButton",						"DeselectButtonPressed" },
		{ "UIScreen_Options.m_MusicToggle",					"MuteMusic" },
		{ "UIScreen_Options.m_SoundToggle",					"MuteSound" },
		{ "UIScreen_WeaponDetails.m_PreviewAvailablePanel",	"PreviewBuyButtonPressed" },
		{ "UIScreen_Dialog_PerkSelect.Button_LetsGo",		"ContinueButtonPressed" },
		{ "UIScreen_Dialog_PerkSelect.Button_OhNo",			"ContinueButtonPressed" },
		{ "FrontEndUpgradeButton.m_Button",					"UpgradeButtonPressed" },
		{ "UIScreen_ScanForPriorityMissions.m_OKButton",	"OKButtonPressed" },
		{ "UIScreen_ScanForPriorityMissions.m_ScanButton",	"ScanButtonPressed" },
	};

	// Buttons a screen holds that no field names, wired to a method of the screen.
	static readonly Dictionary<string, string[]> s_ScreenButtons = new Dictionary<string, string[]>
	{
		{ "GetMoreCurrency",	new[] { "CancelButton", "CancelButtonPressed" } },
	};

	// Fields whose objects sit under another field's object in the prefab, by "Owner.parent": what the code shows and
	// hides as one panel (the deal's image button shows with the deal's elements, the panel's own image button with the
	// standard ones).
	static readonly Dictionary<string, string[]> s_FieldParents = new Dictionary<string, string[]>
	{
		{ "ShopDealPanel.m_StandardElements",	new[] { "m_Sprite" } },
		{ "ShopDealPanel.m_ImageButton",		new[] { "m_DealSprite" } },
		{ "ShopDealPanel.m_DealElements",		new[] { "m_ImageButton", "m_Price", "m_DealPrice", "m_ExpiryTimeLabel" } },
		{ "ShopPanel.m_RoundSticker",			new[] { "m_StickerPercentage" } },
		{ "ShopPanel.m_Ribbon",					new[] { "m_RibbonLabel" } },
		{ "MiniShopPanel.m_RoundSticker",		new[] { "m_StickerPercentage" } },
		{ "FPSCounter.parent",					new[] { "label", "labelHeap" } },
		{ "UIScreen_WeaponDetails.m_ConfirmWeaponPurchseBox",	new[] { "m_ConfirmWeaponPurchaseTitle", "m_ConfirmWeaponPurchaseText" } },
		{ "UIScreen_WeaponDetails.m_BuyUpgradeBox",				new[] { "m_CurrencyButton1", "m_CurrencyButton2", "m_CurrencyButtonSingle" } },
		{ "UIScreen_WeaponDetails.m_CurrencyButton1",			new[] { "m_Currency1" } },
		{ "UIScreen_WeaponDetails.m_CurrencyButton2",			new[] { "m_Currency2" } },
		{ "UIScreen_WeaponDetails.m_CurrencyButtonSingle",		new[] { "m_CurrencySingle" } },
		{ "UIScreen_WeaponDetails.m_DeliverUpgradeBox",			new[] { "m_CurrencyButtonDeliver" } },
		{ "UIScreen_WeaponDetails.m_CurrencyButtonDeliver",		new[] { "m_CurrencyDeliver" } },
		{ "UIScreen_WeaponDetails.m_BuyModBox",					new[] { "m_CurrencyMod", "m_CurrencyModCoins", "m_ModDescription" } },
		{ "UIScreen_WeaponDetails.m_PreviewPanel",				new[] { "m_PreviewDescription", "m_PreviewDescriptionExtraPerk" } },
		{ "UIScreen_WeaponDetails.m_PreviewOptions",			new[] { "m_PreviewAvailablePanel", "m_PreviewUnavailablePanel" } },
		{ "UIScreen_WeaponDetails.m_PreviewAvailablePanel",		new[] { "m_PreviewAvailableText" } },
		{ "UIScreen_WeaponDetails.m_PreviewUnavailablePanel",	new[] { "m_PreviewUnavailableText" } },
		{ "UIScreen_Dialog_GetMoreCurrency.m_StatusOverlay",	new[] { "m_StatusText" } },
		{ "UIScreen_ChallengeDetails.m_StoryPanel",				new[] { "m_StoryText", "m_StoryFace" } },
		{ "UIScreen_ChallengeDetails.m_WeaponsPanel",			new[] { "m_WeaponsLabel" } },
		{ "UIScreen_ChallengeDetails.m_RecommendedPanel",		new[] { "m_RecommendedText" } },
		{ "UIScreen_ChallengeDetails.m_RequiredPanel",			new[] { "m_RequiredText", "m_RequiredStatLabel", "m_RequiredStatValue", "m_RequiredStatSprite" } },
		{ "UIScreen_ChallengeDetails.m_RequiredPerkPanel",		new[] { "m_RequiredPerkText", "m_RequiredPerkIcon" } },
		{ "UIScreen_ScanForPriorityMissions.m_BarPanel",		new[] { "m_ScanningBar", "m_ScanningLabel" } },
		{ "UIScreen_ScanForPriorityMissions.m_ScanButton",		new[] { "m_ScanButtonText" } },
		{ "UIScreen_ScanForPriorityMissions.m_OKButton",		new[] { "m_OKButtonText" } },
		{ "UIScreen_Interstitial.m_Panel_Feature",				new[] { "m_Feature_Title", "m_Feature_BodyText", "m_Feature_Face", "m_Feature_BigPic" } },
		{ "UIScreen_Interstitial.m_Panel_StoryL",				new[] { "m_StoryCharLeft_BodyText", "m_StoryCharLeft_Face" } },
		{ "UIScreen_Interstitial.m_Panel_StoryR",				new[] { "m_StoryCharRight_BodyText", "m_StoryCharRight_Face" } },
		{ "UIScreen_Interstitial.m_ButtonSet_ContinueAndAction",	new[] { "m_ActionButtonText" } },
	};

	// Components that the scene holds beside another one (the scroll views the screens look up carry their anchor).
	static readonly Dictionary<Type, Type> s_CompanionComponents = new Dictionary<Type, Type>
	{
		{ typeof(UIScrollView),			typeof(FrontEndScrollViewAnchor) },
		{ typeof(PTBackEndAuthDebug),	typeof(UILabel) },
	};

	// Arrays the scene fills with fewer than c_iArrayLength objects.
	static readonly Dictionary<string, int> s_ArrayLengths = new Dictionary<string, int>
	{
		{ "m_aShopPanels", 2 },
		{ "m_UpgradeButtons", 3 },
	};

	// A shop panel is its own image button (the parent of m_Sprite): a pack's panel buys it.
	const string	c_strShopPanelFunction	= "PurchasePressed";

	// The service objects (MonoBehaviours that take their instance or start up in Awake/Start): the app's, then the front end's.
	static readonly string[] s_AppManagers = { "SoundManager", "PTInAppPurchasing", "PTNotifications", "PTMemoryManager", "PTRating", "PTLeaderboards", "FPSCounter" };
	static readonly string[] s_FrontEndManagers = { "PTSupersonicOfferWall", "PTGlobalInfoBar" };

	const int		c_iArrayLength		= 4;
	const int		c_iMaxDepth			= 3;
	const float		c_fFadeSeconds		= 0.2f;

	static readonly Assembly s_GameAssembly = typeof(UIScreen).Assembly;

	// The boot scene ("BootScene"): the app's managers, which stay for the app (DontDestroyOnLoad), then the front end.
	public static GameObject Build()
	{
		GameObject managers = new GameObject("[Managers]");
		managers.SetActive(false);
		UnityEngine.Object.DontDestroyOnLoad(managers);
		AddManagers(managers, s_AppManagers, null);
		// Awake after FrontEnd's load of the save (SoundManager, awake at the load, would apply a saved mute twice).
		GameObject root = BuildFrontEnd();
		managers.SetActive(true);
		return root;
	}

	// The front-end level loaded again, as on the way back from a mission: the scene goes, the app's managers and every
	// static stay.
	public static void Reload()
	{
		Application.LoadLevel("FrontEnd");
		LoadLevel();
	}

	static GameObject BuildFrontEnd()
	{
		GameObject root = new GameObject("[FrontEnd]");
		root.SetActive(false);
		root.AddComponent<FrontEnd>();
		AddManagers(NewChild(root, "Managers"), s_FrontEndManagers, root);
		AddScreens(root, strName => true);
		root.SetActive(true);
		return root;
	}

	// A UI root (UIRoot and the UI camera, which screens look up by name) with the screens that strName picks, one child each.
	static void AddScreens(GameObject root, Func<string, bool> picks)
	{
		root.AddComponent<UIRoot>();
		NewChild(root, "Global_Camera_2D").AddComponent<Camera>();
		foreach (Type type in s_GameAssembly.GetTypes().Where(t => typeof(UIScreen).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(UIScreen) && t != typeof(UIScreen_PanelBase)).OrderBy(t => t.Name))
		{
			string[] aNames;
			if (!s_ScreenNames.TryGetValue(type.Name, out aNames))
			{
				aNames = new[] { type.Name.StartsWith("UIScreen_") ? type.Name.Substring("UIScreen_".Length) : type.Name };
			}
			foreach (string strName in aNames.Where(picks))
			{
				UIScreen screen = AddScreen(root, strName, type);
				if (type.Name == "UIScreen_CurrencyShop")
				{
					SetField(screen, "m_Currency", strName == "GoldShop" ? "Gold" : "Coins");
					SetField(screen, "m_NumPanels", 6);
				}
				else if (type.Name == "UIScreen_ShopSelect")
				{
					// Deal, gold shop, coin shop and offer-wall panels.
					SetField(screen, "m_NumPanels", 4);
				}
			}
		}
	}

	static void AddManagers(GameObject parent, string[] aManagers, GameObject root)
	{
		foreach (string strManager in aManagers)
		{
			Type type = FindType(strManager);
			if (type != null)
			{
				GameObject obj = NewChild(parent, strManager);
				if (strManager == "SoundManager")
				{
					// Music, tune and effects sources (SoundManager takes the third for effects).
					for (int i = 0; i < 3; ++i)
					{
						obj.AddComponent<AudioSource>();
					}
				}
				AddFilled(obj, type, root, 0);
			}
		}
	}

	static UIScreen AddScreen(GameObject root, string strName, Type type)
	{
		GameObject obj = NewChild(root, strName);
		obj.AddComponent<UIPanel>();
		UIScreen screen = (UIScreen)obj.AddComponent(type);
		string[] aLabels;
		if (s_NamedLabels.TryGetValue(strName, out aLabels))
		{
			foreach (string strLabel in aLabels)
			{
				UILabel label = NewChild(obj, strLabel).AddComponent<UILabel>();
				s_Captions.TryGetValue(strLabel, out string strCaption);
				label.text = strCaption ?? label.text;
			}
		}
		string[] aButton;
		if (s_ScreenButtons.TryGetValue(strName, out aButton))
		{
			Wire((UIScreenButton)AddFilled(NewChild(obj, aButton[0]), typeof(UIScreenButton), root, 0), obj, aButton[1]);
		}
		string[] aPanels;
		if (s_ScreenPanels.TryGetValue(strName, out aPanels))
		{
			foreach (string strPanel in aPanels)
			{
				AddFilled(NewChild(obj, strPanel), FindType(strPanel), root, 1);
			}
		}
		Fill(screen, obj, root, 0);
		Nest(screen);
		return screen;
	}

	// Sets every serialized field of a Component/GameObject type (or an array/list of them) that the scene would set.
	static void Fill(Component comp, GameObject owner, GameObject root, int iDepth)
	{
		for (Type t = comp.GetType(); t != null && t.Assembly == s_GameAssembly; t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || f.GetCustomAttribute<HideInInspector>() != null)
				{
					continue;
				}
				Type ft = f.FieldType;
				object value = f.GetValue(comp);
				if (IsSceneType(ft))
				{
					if (value == null || (value is UnityEngine.Object o && !o))
					{
						// The front end and the UI root are the scene's own.
						f.SetValue(comp, (f.Name == "m_FrontEnd" && ft == typeof(GameObject)) ? root : (ft == typeof(UIRoot) && root != null && root.GetComponent<UIRoot>() != null) ? root.GetComponent<UIRoot>() : Make(comp, owner, f.Name, ft, root, iDepth));
					}
				}
				else if (ft == typeof(AudioClip) && value == null)
				{
					// A sound asset.
					f.SetValue(comp, new AudioClip { name = f.Name });
				}
				else if (ft.IsArray && IsSceneType(ft.GetElementType()))
				{
					if (value == null || ((Array)value).Length == 0)
					{
						int iLength;
						Array a = Array.CreateInstance(ft.GetElementType(), s_ArrayLengths.TryGetValue(f.Name, out iLength) ? iLength : c_iArrayLength);
						for (int i = 0; i < a.Length; ++i)
						{
							a.SetValue(Make(comp, owner, f.Name + i, ft.GetElementType(), root, iDepth), i);
						}
						f.SetValue(comp, a);
					}
				}
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && IsSceneType(ft.GetGenericArguments()[0]))
				{
					IList list = (IList)value;
					if (list == null)
					{
						list = (IList)Activator.CreateInstance(ft);
						f.SetValue(comp, list);
					}
					if (list.Count == 0)
					{
						list.Add(Make(comp, owner, f.Name, ft.GetGenericArguments()[0], root, iDepth));
					}
				}
			}
		}
	}

	static bool IsSceneType(Type t)
	{
		return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t);
	}

	static object Make(Component ownerComp, GameObject owner, string strName, Type type, GameObject root, int iDepth)
	{
		GameObject child = NewChild(owner, strName.StartsWith("m_") ? strName.Substring(2) : strName);
		if (type == typeof(GameObject))
		{
			child.AddComponent<UIPanel>();
			string strTemplateComponent;
			if (s_TemplateComponents.TryGetValue(ownerComp.GetType().Name + "." + strName, out strTemplateComponent) || s_TemplateComponents.TryGetValue(strName, out strTemplateComponent))
			{
				AddFilled(child, FindType(strTemplateComponent), root, iDepth);
			}
		}
		object made = (type == typeof(GameObject)) ? child : (type == typeof(Transform)) ? child.transform : (object)AddFilled(child, Concrete(type), root, iDepth);
		string strFunction;
		if (s_ButtonFunctions.TryGetValue(ownerComp.GetType().Name + "." + strName, out strFunction) || s_ButtonFunctions.TryGetValue(strName, out strFunction))
		{
			Wire(child.GetComponent<UIScreenButton>() ?? (UIScreenButton)AddFilled(child, typeof(UIScreenButton), root, iDepth), owner, strFunction);
		}
		return made;
	}

	static void Wire(UIScreenButton button, GameObject target, string strFunction)
	{
		button.onClickTarget = target;
		button.onClickFunctionName = strFunction;
	}

	static GameObject Of(object o)
	{
		return (o as GameObject) ?? ((Component)o).gameObject;
	}

	static Component AddFilled(GameObject obj, Type type, GameObject root, int iDepth)
	{
		if (typeof(UITweener).IsAssignableFrom(type))
		{
			obj.AddComponent<UIPanel>();
		}
		Component comp = obj.AddComponent(type);
		Type companion;
		if (s_CompanionComponents.TryGetValue(type, out companion))
		{
			AddFilled(obj, companion, root, iDepth);
		}
		if (type == typeof(ShopPanel))
		{
			Wire(obj.AddComponent<UIScreenButton>(), obj, c_strShopPanelFunction);
		}
		if (comp is UITexture texture)
		{
			// A texture widget has its material in the scene.
			texture.material = new Material((Material)null);
		}
		if (comp is UIScreenButton)
		{
			// A button's caption.
			NewChild(obj, "Label").AddComponent<UILabel>();
		}
		UITweener tween = comp as UITweener;
		if (tween != null)
		{
			SetField(tween, "from", 0.0f);
			SetField(tween, "to", 1.0f);
			tween.duration = c_fFadeSeconds;
			tween.enabled = false;
		}
		if (iDepth < c_iMaxDepth && type.Assembly == s_GameAssembly)
		{
			Fill(comp, obj, root, iDepth + 1);
			Nest(comp);
		}
		return comp;
	}

	static void Nest(Component comp)
	{
		string strType = comp.GetType().Name;
		foreach (KeyValuePair<string, string[]> parent in s_FieldParents.Where(p => p.Key.StartsWith(strType + ".")))
		{
			Transform parentTransform = Of(GetField(comp, parent.Key.Substring(strType.Length + 1))).transform;
			foreach (string strChild in parent.Value)
			{
				Of(GetField(comp, strChild)).transform.parent = parentTransform;
			}
		}
	}

	// A field of an abstract type (UITweener) gets the plainest concrete kind (TweenAlpha for tweeners).
	static Type Concrete(Type type)
	{
		if (!type.IsAbstract)
		{
			return type;
		}
		if (type == typeof(UITweener) && FindType("TweenAlpha") != null)
		{
			return FindType("TweenAlpha");
		}
		return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => type.IsAssignableFrom(t) && !t.IsAbstract);
	}

	static Type FindType(string strName)
	{
		return s_GameAssembly.GetType(strName) ?? typeof(UITweener).Assembly.GetType(strName);
	}

	static object GetField(object obj, string strField)
	{
		return obj.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(obj);
	}

	static void SetField(object obj, string strField, object value)
	{
		FieldInfo f = obj.GetType().GetField(strField, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (f != null && f.FieldType.IsAssignableFrom(value.GetType()))
		{
			f.SetValue(obj, value);
		}
	}

	static GameObject NewChild(GameObject parent, string strName)
	{
		GameObject child = new GameObject(strName);
		child.transform.parent = parent.transform;
		return child;
	}

	//-----------------------------------------------------
	// The host's part: frames with the level loads they ask for, taps and what is on screen.

	// Frames until the game quits; after each, the level Application.LoadLevel asked for is loaded, and objects cloned from a template get
	// names a user can type.
	public static void RunFrames(int iFrames, float fDeltaTime = 1.0f / 30.0f)
	{
		for (int i = 0; i < iFrames; ++i)
		{
			Host.Frame(fDeltaTime);
			if (Host.s_bQuit)
			{
				// The app ends with the frame in which the game quits.
				break;
			}
			if (Host.s_sLevelToLoad != null)
			{
				LoadLevel();
			}
		}
		NameClones();
	}

	static readonly HashSet<object> s_aClones = new HashSet<object>(ReferenceEqualityComparer.Instance);

	// "X(Clone)" or "XTemplate(Clone)" becomes X1, X2... among its siblings (the shop panels Panel1..., the perks PerkItem1...).
	static void NameClones()
	{
		List<Transform> aAll = AllTransforms();
		foreach (Transform t in aAll.Where(t => t.name.EndsWith("(Clone)")))
		{
			string strBase = t.name.Substring(0, t.name.Length - "(Clone)".Length);
			strBase = strBase.EndsWith("Template") ? strBase.Substring(0, strBase.Length - "Template".Length) : strBase;
			IEnumerable<string> aSiblings = (t.parent != null) ? t.parent.Cast<Transform>().Select(c => c.name) : aAll.Where(r => r.parent == null).Select(r => r.name);
			int iIndex = 1;
			while (aSiblings.Contains(strBase + iIndex))
			{
				++iIndex;
			}
			t.name = strBase + iIndex;
			s_aClones.Add(t);
		}
	}

	// Every object under the active scene roots, hidden ones too.
	static List<Transform> AllTransforms()
	{
		return UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null).SelectMany(t => t.GetComponentsInChildren<Transform>(true)).ToList();
	}

	// A tap, as NGUI's touch reaches a button: a button object of that name under the current modal dialog, or else
	// under the current screen; with neither up, outside the screens (the HUD, the boot scene). The touch reaches the
	// first active button on or under that object, which gets OnClick; a hidden or disabled button takes no tap. A name
	// that is no object: a public method of that name on the modal or screen, else its ButtonPressed. Escape is the
	// hardware back key. Returns null, or why the tap reached nothing.
	public static string Tap(string strName)
	{
		if (strName == "Escape")
		{
			Host.PressKey(KeyCode.Escape);
			return null;
		}
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		UIScreen screen = screenManager.GetCurrentModalDialog() ?? screenManager.GetCurrentScreen();
		List<Transform> aNamed = ((screen != null) ? screen.GetComponentsInChildren<Transform>(true).Where(t => t != screen.transform) : AllTransforms().Where(t => !UnderScreen(t)))
			.Where(t => t.name == strName).ToList();
		if (aNamed.Any(t => t.GetComponentsInChildren<MonoBehaviour>(true).Any(IsButton)))
		{
			MonoBehaviour button = aNamed.SelectMany(t => t.GetComponentsInChildren<MonoBehaviour>()).FirstOrDefault(IsButton);
			if (button == null)
			{
				return strName + " is hidden: it takes no tap";
			}
			if (button is UIButton uiButton && !uiButton.isEnabled)
			{
				return strName + " is disabled: it takes no tap";
			}
			button.gameObject.SendMessage("OnClick");
			return null;
		}
		if (screen == null || !screen.CanProcessInput())
		{
			return "no screen takes input now";
		}
		MethodInfo m = screen.GetType().GetMethod(strName, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
		if (m != null && m.GetBaseDefinition().DeclaringType != typeof(UIScreen) && typeof(UIScreen).IsAssignableFrom(m.DeclaringType))
		{
			screen.gameObject.SendMessage(strName);
		}
		else
		{
			screenManager.ButtonPressed(string.Empty, strName);
		}
		return null;
	}

	static bool UnderScreen(Transform t)
	{
		return t != null && (t.GetComponent<UIScreen>() != null || UnderScreen(t.parent));
	}

	static bool IsButton(MonoBehaviour m)
	{
		return m.GetType().GetMethod("OnClick", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null;
	}

	public static string Describe()
	{
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		StringBuilder sb = new StringBuilder();
		Describe(sb, "Screen", screenManager.GetCurrentScreen());
		Describe(sb, "Modal", screenManager.GetCurrentModalDialog());
		// The bar across the top of the front end: energy, cash and gold.
		foreach (UILabel[] aBar in UnityEngine.Object.FindObjectsOfType<PTGlobalInfoBar>().Select(b => b.GetComponentsInChildren<UILabel>().Where(l => !string.IsNullOrEmpty(l.text)).ToArray()).Where(a => a.Length > 0))
		{
			sb.AppendLine("Bar: " + string.Join(", ", aBar.Select(l => l.name + " " + l.text)));
		}
		if (screenManager.IsAchievementDialogActive())
		{
			Describe(sb, "Pop-up", Dialog_Achievement.GetInstance());
		}
		if (screenManager.GetCurrentScreen() == null && screenManager.GetCurrentModalDialog() == null)
		{
			DescribeLevel(sb);
		}
		return sb.ToString();
	}

	static void Describe(StringBuilder sb, string strWhat, UIScreen screen)
	{
		if (screen == null)
		{
			sb.AppendLine(strWhat + ": none");
			return;
		}
		sb.AppendLine(strWhat + ": " + screen.GetName() + " (" + screen.GetState() + ")");
		DescribeLabels(sb, screen.GetComponentsInChildren<UILabel>());
	}

	// Label texts; those on a button or a named clone (a panel) under its name, which a tap can name.
	static void DescribeLabels(StringBuilder sb, IEnumerable<UILabel> aLabels)
	{
		Transform lastClone = null;
		foreach (UILabel label in aLabels.Where(l => !string.IsNullOrEmpty(l.text)))
		{
			Transform clone = label.transform;
			while (clone != null && clone.GetComponent<UIScreen>() == null && !s_aClones.Contains(clone) && !clone.GetComponents<MonoBehaviour>().Any(IsButton))
			{
				clone = clone.parent;
			}
			clone = (clone != null && clone.GetComponent<UIScreen>() == null) ? clone : null;
			if (clone != null && clone != lastClone)
			{
				sb.AppendLine("  [" + clone.name + "]");
			}
			lastClone = clone;
			sb.AppendLine("  " + label.name + ": " + label.text);
		}
	}
}
