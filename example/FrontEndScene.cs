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
/// The managers that live for the app (DontDestroyOnLoad in the game) sit outside the root and stay when the front
/// end is loaded again (Reload, as when the player comes back from a mission).
/// Also the host's tap (a button or method name sent to the current modal or screen) and a text description.
/// </summary>
public static class FrontEndScene
{
	// Screen classes whose screen name is not the class name without "UIScreen_".
	static readonly Dictionary<string, string[]> s_ScreenNames = new Dictionary<string, string[]>
	{
		{ "UIScreen_Dialog_MessageBox",			new[] { "MessageBox" } },
		{ "UIScreen_Dialog_GetMoreCurrency",	new[] { "GetMoreCurrency" } },
		{ "UIScreen_CurrencyShop",				new[] { "GoldShop", "CoinShop" } },
	};

	// Screen names src activates that have no class of their own in src: plain screens.
	static readonly string[] s_PlainScreens = { "WeaponSelect", "DevShop", "DailyChallenge", "CoopChallenge" };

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
		{ "m_AchievementsButton",			"UIScreenButton" },
		{ "m_LeaderboardsButton",			"UIScreenButton" },
		{ "m_OKButton",						"UIScreenButton" },
		{ "m_InviteFriends",				"UIScreenButton" },
		{ "m_LoginFacebook",				"UIScreenButton" },
		{ "m_MainButton",					"UIScreenButton" },
		{ "SelectButton",					"UIScreenButton" },
	};

	// Buttons the scene wires to a method of their screen.
	static readonly Dictionary<string, string> s_ButtonFunctions = new Dictionary<string, string>
	{
		{ "m_MoreGamesButton", "MoreGamesButtonPressed" },
	};

	// Components that need another one beside them (ShopPanel finds its button on its own object).
	static readonly Dictionary<string, string> s_CompanionComponents = new Dictionary<string, string>
	{
		{ "ShopPanel", "UIScreenButton" },
	};

	// The service objects (MonoBehaviours that take their instance or start up in Awake/Start): the app's, then the front end's.
	static readonly string[] s_AppManagers = { "SoundManager", "PTInAppPurchasing", "PTNotifications", "PTMemoryManager", "PTRating", "PTLeaderboards", "FPSCounter" };
	static readonly string[] s_FrontEndManagers = { "PTSupersonicOfferWall", "PTGlobalInfoBar" };

	const int		c_iArrayLength		= 4;
	const int		c_iMaxDepth			= 3;
	const float		c_fFadeSeconds		= 0.2f;

	static readonly Assembly s_GameAssembly = typeof(UIScreen).Assembly;

	// The app's start: its managers, then the front end.
	public static GameObject Build()
	{
		GameObject managers = new GameObject("[Managers]");
		managers.SetActive(false);
		AddManagers(managers, s_AppManagers, null);
		// Awake after FrontEnd's load of the save (SoundManager, awake at the load, would apply a saved mute twice).
		GameObject root = BuildFrontEnd();
		managers.SetActive(true);
		return root;
	}

	// The front-end scene loaded again: the old one goes, the app's managers and every static stay.
	public static GameObject Reload()
	{
		UnityEngine.Object.DestroyImmediate(GameObject.Find("[FrontEnd]"));
		return BuildFrontEnd();
	}

	static GameObject BuildFrontEnd()
	{
		GameObject root = new GameObject("[FrontEnd]");
		root.SetActive(false);
		root.AddComponent<UIRoot>();
		root.AddComponent<FrontEnd>();

		// The UI camera (screens look it up by name).
		NewChild(root, "Global_Camera_2D").AddComponent<Camera>();
		AddManagers(NewChild(root, "Managers"), s_FrontEndManagers, root);

		foreach (Type type in s_GameAssembly.GetTypes().Where(t => typeof(UIScreen).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(UIScreen) && t != typeof(UIScreen_PanelBase)).OrderBy(t => t.Name))
		{
			string[] aNames;
			if (!s_ScreenNames.TryGetValue(type.Name, out aNames))
			{
				aNames = new[] { type.Name.StartsWith("UIScreen_") ? type.Name.Substring("UIScreen_".Length) : type.Name };
			}
			foreach (string strName in aNames)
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
		foreach (string strName in s_PlainScreens)
		{
			AddScreen(root, strName, typeof(UIScreen));
		}

		root.SetActive(true);
		return root;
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
		string[] aPanels;
		if (s_ScreenPanels.TryGetValue(strName, out aPanels))
		{
			foreach (string strPanel in aPanels)
			{
				AddFilled(NewChild(obj, strPanel), FindType(strPanel), root, 1);
			}
		}
		Fill(screen, obj, root, 0);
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
						f.SetValue(comp, (f.Name == "m_FrontEnd" && ft == typeof(GameObject)) ? root : Make(comp, owner, f.Name, ft, root, iDepth));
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
						Array a = Array.CreateInstance(ft.GetElementType(), c_iArrayLength);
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
			string strFunction;
			if (s_ButtonFunctions.TryGetValue(strName, out strFunction))
			{
				UIScreenButton button = (UIScreenButton)AddFilled(child, typeof(UIScreenButton), root, iDepth);
				button.onClickTarget = owner;
				button.onClickFunctionName = strFunction;
			}
			return child;
		}
		if (type == typeof(Transform))
		{
			return child.transform;
		}
		return AddFilled(child, Concrete(type), root, iDepth);
	}

	static Component AddFilled(GameObject obj, Type type, GameObject root, int iDepth)
	{
		if (typeof(UITweener).IsAssignableFrom(type))
		{
			obj.AddComponent<UIPanel>();
		}
		Component comp = obj.AddComponent(type);
		foreach (KeyValuePair<string, string> companion in s_CompanionComponents)
		{
			if (FindType(companion.Key).IsAssignableFrom(type))
			{
				obj.AddComponent(FindType(companion.Value));
			}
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
		}
		return comp;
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
	// The host's part: frames, taps and what is on screen.

	public static void RunFrames(int iFrames, float fDeltaTime = 1.0f / 30.0f)
	{
		for (int i = 0; i < iFrames; ++i)
		{
			Host.Frame(fDeltaTime);
		}
	}

	// A tap on a button of the current modal dialog (or, without one, the current screen), as NGUI's OnClick
	// reaches it: a public method of that name on the screen is called by SendMessage, any other name goes to the
	// screen's ButtonPressed. Escape is the hardware back key. Returns false when the screen takes no input now.
	public static bool Tap(string strName)
	{
		if (strName == "Escape")
		{
			Host.PressKey(KeyCode.Escape);
			return true;
		}
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		UIScreen screen = screenManager.GetCurrentModalDialog() ?? screenManager.GetCurrentScreen();
		if (screen == null || !screen.CanProcessInput())
		{
			return false;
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
		return true;
	}

	public static string Describe()
	{
		UIScreenManager screenManager = UIScreenManager.GetInstance();
		StringBuilder sb = new StringBuilder();
		Describe(sb, "Screen", screenManager.GetCurrentScreen());
		Describe(sb, "Modal", screenManager.GetCurrentModalDialog());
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
		foreach (UILabel label in screen.GetComponentsInChildren<UILabel>())
		{
			if (!string.IsNullOrEmpty(label.text))
			{
				sb.AppendLine("  " + label.name + ": " + label.text);
			}
		}
	}
}
