using UnityEngine;
using System;
using System.Globalization;

/// <summary>World-map HUD: the side menu buttons, their highlights and the console box.</summary>
public class MainScreenHUD : MonoBehaviour
{
	public static MainScreenHUD instance;

	public bool ToggleHUD = true;
	public bool ConsoleOpen;
	public bool mouseOverRightSideMenu;
	public bool MousePartOverview;
	public bool HighlightButtonInfo;
	public bool HighlightButtonCamping;
	public bool HighlightButtonFollowers;
	public int playerMessageOffset;

	// Inspector art: the bar behind the party and resources, the resource icons, the button styles and the console box.
	public Texture topBarBackground;
	public Texture rationsIcon;
	public Texture medicineIcon;
	public Texture valuablesIcon;
	public Texture equipmentIcon;
	public Texture movesIcon;
	public Texture dateIcon;
	public GUIStyle buttonHighlightedStyle;
	public GUIStyle buttonGameMenuStyle;
	public GUIStyle consoleStyle;
	public int topBarHeight = 64;
	public int iconSize = 32;

	private LanguageHandler _languageHandler;
	private PlayerInfo _playerInfo;
	private Console console;
	private string consoleText = string.Empty;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		_playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		console = new Console();
	}

	/// <summary>
	/// The hotkeys open the same panels as the side buttons, only while the party is free on the map and the
	/// console box does not take the keys.
	/// </summary>
	void Update()
	{
		if (GamePlay.instance.CurrentGameState != GamePlay.GameState.PlayMode)
		{
			return;
		}
		// The key opens the box; while it is open the same key (Backspace) edits the line, and Return closes it.
		if (!ConsoleOpen && cInput.GetKeyDown("Open Console"))
		{
			ConsoleOpen = true;
			consoleText = string.Empty;
		}
		if (ConsoleOpen)
		{
			return;
		}
		if (cInput.GetKeyDown("Party"))
		{
			OpenPanel(GamePlay.MenuState.FollowerManagement);
		}
		else if (cInput.GetKeyDown("Inventory"))
		{
			OpenPanel(GamePlay.MenuState.Inventory);
		}
		else if (cInput.GetKeyDown("Objectives"))
		{
			OpenPanel(GamePlay.MenuState.Info);
		}
		else if (cInput.GetKeyDown("Make Camp"))
		{
			OpenPanel(GamePlay.MenuState.CampingManager);
		}
		else if (Input.GetKeyDown(KeyCode.Escape))
		{
			OpenPanel(GamePlay.MenuState.GameMenu);
		}
	}

	// The overview flag is set again by every GUI pass whose area holds the mouse; the map reads it in Update.
	void LateUpdate()
	{
		MousePartOverview = false;
	}

	/// <summary>
	/// Opens one panel as the GamePlay state machine expects: the panel first, then the Menu game state. A
	/// highlighted button loses its highlight once its panel is opened.
	/// </summary>
	void OpenPanel(GamePlay.MenuState state)
	{
		if (GameObject.FindGameObjectWithTag("HUD").audio != null)
		{
			GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
		}
		switch (state)
		{
			case GamePlay.MenuState.FollowerManagement:
				HighlightButtonFollowers = false;
				break;
			case GamePlay.MenuState.Info:
				HighlightButtonInfo = false;
				break;
			case GamePlay.MenuState.CampingManager:
				HighlightButtonCamping = false;
				break;
		}
		GamePlay.instance.SwitchGUIState(state);
		GamePlay.instance.SwitchGameState(GamePlay.GameState.Menu);
		if (state == GamePlay.MenuState.GameLog)
		{
			GameLogGUI.instance.SwitchGameLogMode(GameLogGUI.LogOption.PlayerMessages);
		}
	}

	void OnGUI()
	{
		GUI.depth = 1;
		if (ConsoleOpen)
		{
			DrawConsole();
		}
		if (!ToggleHUD || GamePlay.instance.CurrentGameState != GamePlay.GameState.PlayMode)
		{
			return;
		}
		DrawActiveQuestMarker();
		DrawTopBar();
		DrawRightSideMenu();
	}

	/// <summary>
	/// The goal marked on the objectives page: its icon stands over the goal's event on the map, or over the map
	/// marker named for it.
	/// </summary>
	void DrawActiveQuestMarker()
	{
		Transform place = null;
		foreach (EventInfo ev in GamePlay.instance.WorldEvents)
		{
			if (ev.active && ev.eventTag == GamePlay.instance.activeQuestEvent)
			{
				place = ev.transform;
			}
		}
		foreach (MarkerInfo marker in FindObjectsOfType(typeof(MarkerInfo)))
		{
			if (marker.name == GamePlay.instance.activeQuestEvent)
			{
				place = marker.transform;
			}
		}
		if (place == null)
		{
			return;
		}
		Vector3 point = Camera.main.WorldToScreenPoint(place.position);
		if (point.z > 0)
		{
			GUI.DrawTexture(new Rect(point.x - iconSize / 2, Screen.height - point.y - iconSize, iconSize, iconSize), GUIStyleLibrary.Instance.activeQuestIcon);
		}
	}

	/// <summary>
	/// The top bar: the leader and the followers at the party on the left; the resources, the moves left and
	/// the date on the right.
	/// </summary>
	void DrawTopBar()
	{
		Rect bar = new Rect(0, 0, Screen.width, topBarHeight);
		GUI.DrawTexture(bar, topBarBackground);
		if (bar.Contains(Event.current.mousePosition))
		{
			MousePartOverview = true;
		}
		GUIStyle nameStyle = GUIStyleLibrary.Instance.headline24SerifStyle;
		GUIStyle textStyle = GUIStyleLibrary.Instance.headline18Style;

		float x = 8;
		GUIContent leader = new GUIContent(_playerInfo.playerNameGiven + " " + _playerInfo.playerNameFamily);
		Vector2 size = nameStyle.CalcSize(leader);
		GUI.Label(new Rect(x, 4, size.x, size.y), leader, nameStyle);
		// The followers at the party, in the party's order, on the line under the leader.
		foreach (Follower f in _playerInfo.followerList)
		{
			if (f.followerState != FollowerState.Normal)
			{
				continue;
			}
			GUIContent follower = new GUIContent(f.followerGivenName + " " + f.followerFamilyName);
			Vector2 followerSize = textStyle.CalcSize(follower);
			GUI.Label(new Rect(x, topBarHeight - followerSize.y - 4, followerSize.x, followerSize.y), follower, textStyle);
			x += followerSize.x + 16;
		}

		// The date counts the days passed from the landing, as the objectives page shows it.
		CultureInfo dateCulture = OptionsMenu.Instance.CurrentLanguage == LanguagesSupported.es ? new CultureInfo("es-ES") : new CultureInfo("en-US");
		string date = new DateTime(1518, 5, 13).AddDays(_playerInfo.DaysPassed).ToString("D", dateCulture);

		float right = Screen.width - 8;
		right = DrawValue(right, dateIcon, date, textStyle);
		right = DrawValue(right, movesIcon, _playerInfo.movesLeft.ToString(), textStyle);
		right = DrawValue(right, equipmentIcon, _playerInfo.resourceEquipment.ToString(), textStyle);
		right = DrawValue(right, valuablesIcon, _playerInfo.resourceValuables.ToString(), textStyle);
		right = DrawValue(right, medicineIcon, _playerInfo.resourceMedicine.ToString(), textStyle);
		DrawValue(right, rationsIcon, _playerInfo.resourceRations.ToString(), textStyle);
	}

	// An icon with its value to its right, drawn leftward from `right`; returns where the next one ends.
	float DrawValue(float right, Texture icon, string value, GUIStyle style)
	{
		GUIContent content = new GUIContent(value);
		Vector2 size = style.CalcSize(content);
		GUI.Label(new Rect(right - size.x, (topBarHeight - size.y) / 2, size.x, size.y), content, style);
		GUI.DrawTexture(new Rect(right - size.x - iconSize - 4, (topBarHeight - iconSize) / 2, iconSize, iconSize), icon);
		return right - size.x - iconSize - 24;
	}

	/// <summary>
	/// The column of buttons at the right edge: party, inventory, objectives, camp, log and the game menu.
	/// </summary>
	void DrawRightSideMenu()
	{
		GUIStyle button = GUIStyleLibrary.Instance.buttonStyle;
		float width = button.fixedWidth;
		float height = button.fixedHeight;
		float spacing = 8;
		float left = Screen.width - width - 8;
		// The column stands in the bottom right corner, under the tutorial dock.
		float top = Screen.height - 6 * (height + spacing);
		Rect column = new Rect(left, top, width, 6 * (height + spacing));
		mouseOverRightSideMenu = column.Contains(Event.current.mousePosition);
		if (mouseOverRightSideMenu)
		{
			MousePartOverview = true;
		}

		if (GUI.Button(new Rect(left, top, width, height), _languageHandler.ShowTranslation("Party"), HighlightButtonFollowers ? buttonHighlightedStyle : button))
		{
			OpenPanel(GamePlay.MenuState.FollowerManagement);
		}
		top += height + spacing;
		if (GUI.Button(new Rect(left, top, width, height), _languageHandler.ShowTranslation("Inventory"), button))
		{
			OpenPanel(GamePlay.MenuState.Inventory);
		}
		top += height + spacing;
		if (GUI.Button(new Rect(left, top, width, height), _languageHandler.ShowTranslation("Objectives"), HighlightButtonInfo ? buttonHighlightedStyle : button))
		{
			OpenPanel(GamePlay.MenuState.Info);
		}
		top += height + spacing;
		if (GUI.Button(new Rect(left, top, width, height), _languageHandler.ShowTranslation("Make Camp"), HighlightButtonCamping ? buttonHighlightedStyle : button))
		{
			OpenPanel(GamePlay.MenuState.CampingManager);
		}
		top += height + spacing;
		if (GUI.Button(new Rect(left, top, width, height), _languageHandler.ShowTranslation("Log"), button))
		{
			OpenPanel(GamePlay.MenuState.GameLog);
		}
		top += height + spacing;
		if (GUI.Button(new Rect(left, top, width, height), string.Empty, buttonGameMenuStyle))
		{
			OpenPanel(GamePlay.MenuState.GameMenu);
		}
	}

	/// <summary>
	/// The console box under the top bar: Return runs the typed line through the console's commands.
	/// </summary>
	void DrawConsole()
	{
		GUI.SetNextControlName("ConsoleBox");
		consoleText = GUI.TextField(new Rect(8, topBarHeight + 8, Screen.width / 2, 28), consoleText, consoleStyle);
		GUI.FocusControl("ConsoleBox");
		if (Event.current.type == EventType.KeyDown && (Event.current.keyCode == KeyCode.Return || Event.current.keyCode == KeyCode.KeypadEnter))
		{
			console.ParseInput(consoleText);
			consoleText = string.Empty;
			ConsoleOpen = false;
			Event.current.Use();
		}
	}
}
