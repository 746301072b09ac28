using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The multiplayer host panel: the battle map and the limits both players build their squads
/// within. In hotseat it leads straight to the squad screen; over the network it starts the
/// server, registers the game with the master server and waits for a second player.
/// </summary>
public class HostGUI : MonoBehaviour
{
	/// <summary>A multiplayer battle: its scene and its grid XML.</summary>
	[System.Serializable]
	public class MultiplayerLevel
	{
		public string scene = string.Empty;
		public TextAsset XML;
	}

	public const int port = 25002;

	public static HostGUI instance;

	public List<MultiplayerLevel> listMPLevels = new List<MultiplayerLevel>();
	public int selectedMap;
	/// <summary>0 all classes; 1, 2 and 3 grey out classes on the squad screen.</summary>
	public int selectedunitTypesIndex;
	public int maxUnits = 4;
	public int maxXP = 500;
	/// <summary>0 Recruit, 1 Man-at-Arms, 2 Veteran, 3 Sergeant, 4 Lieutenant.</summary>
	public int maxRank = 2;
	public int maxEquipment = 6;
	/// <summary>Seconds per turn; -1 plays without a timer.</summary>
	public float maxTimer = -1f;
	public List<InventoryItemStack> itemsListP1 = new List<InventoryItemStack>();
	public List<InventoryItemStack> itemsListP2 = new List<InventoryItemStack>();

	public Texture textureBackground;
	public string gameName = string.Empty;
	public string password = string.Empty;

	private readonly string[] unitTypes = { "All Units", "Conquistadors", "Natives", "No Amazons or Champions" };
	private readonly string[] ranks = { "Recruit", "Man-at-Arms", "Veteran", "Sergeant", "Lieutenant" };
	private readonly float[] timers = { -1f, 30f, 60f, 90f, 120f, 180f };

	private GUIStyle titleStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	private GUIStyle textbox;
	private AudioClip soundButtonClick;
	private LanguageHandler _languageHandler;

	void Awake()
	{
		instance = this;
	}

	void Start()
	{
		titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		textStyle = GUIStyleLibrary.Instance.headline18Style;
		buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
		textbox = GUIStyleLibrary.Instance.textboxStyle;
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
	}

	/// <summary>
	/// Opens the panel: the game is named after the player until the host names it.
	/// </summary>
	public void EnableLobby()
	{
		if (gameName == string.Empty)
		{
			gameName = PlayerPrefs.GetString("playerName");
		}
	}

	private bool IsNetwork
	{
		get { return PlayerPrefs.GetString("PlayMode") == CombatMode.Networking.ToString(); }
	}

	void OnGUI()
	{
		if (_languageHandler == null)
		{
			_languageHandler = LanguageHandler.Instance;
		}
		GUI.depth = 10;
		int width = 480;
		int height = 640;
		int xpos = Screen.width / 2 - width / 2;
		int ypos = Screen.height / 2 - height / 2;
		GUI.DrawTexture(new Rect(xpos, ypos, width, height), textureBackground);

		GUIContent headline = new GUIContent(_languageHandler.ShowTranslation(IsNetwork ? "Host Game" : "Hotseat", LanguagesSupported.en));
		Vector2 size = titleStyle.CalcSize(headline);
		GUI.Label(new Rect(xpos + width / 2 - size.x / 2, ypos + 10, size.x, size.y), headline, titleStyle);

		// Before hosting, the host names the game and may set a password; once the server runs
		// both are fixed.
		float y = ypos + 70;
		bool hosting = Network.isServer;
		if (IsNetwork)
		{
			Label(xpos + 30, y, "Game Name");
			if (hosting)
			{
				Label(xpos + 220, y, gameName, false);
			}
			else
			{
				gameName = GUI.TextField(new Rect(xpos + 220, y, 220, 28), gameName, textbox);
			}
			y += 40;
			Label(xpos + 30, y, "Password");
			if (hosting)
			{
				Label(xpos + 220, y, password == string.Empty ? "None" : "*****", password == string.Empty);
			}
			else
			{
				password = GUI.TextField(new Rect(xpos + 220, y, 220, 28), password, textbox);
			}
			y += 50;
		}

		// The limits can be changed until a second player has joined.
		bool editable = !(hosting && Network.connections.Length > 0);
		string mapName = listMPLevels.Count > 0 ? listMPLevels[selectedMap].scene : string.Empty;
		selectedMap = Choice(xpos, ref y, "Map", mapName, selectedMap, listMPLevels.Count, editable);
		selectedunitTypesIndex = Choice(xpos, ref y, "Unit Types", _languageHandler.ShowTranslation(unitTypes[selectedunitTypesIndex], LanguagesSupported.en), selectedunitTypesIndex, unitTypes.Length, editable);
		maxUnits = Choice(xpos, ref y, "Units", maxUnits.ToString(), maxUnits - 1, 6, editable) + 1;
		maxXP = Choice(xpos, ref y, "Max XP", maxXP.ToString(), maxXP / 100, 51, editable) * 100;
		maxRank = Choice(xpos, ref y, "Max Rank", _languageHandler.ShowTranslation(ranks[maxRank], LanguagesSupported.en), maxRank, ranks.Length, editable);
		maxEquipment = Choice(xpos, ref y, "Equipment", maxEquipment.ToString(), maxEquipment, 31, editable);
		int timer = System.Array.IndexOf(timers, maxTimer);
		maxTimer = timers[Choice(xpos, ref y, "Turn Timer", maxTimer < 0 ? _languageHandler.ShowTranslation("Off", LanguagesSupported.en) : maxTimer.ToString(), timer < 0 ? 0 : timer, timers.Length, editable)];

		if (hosting)
		{
			y += 10;
			Label(xpos + 30, y, Network.connections.Length > 0 ? "A player has joined" : "Waiting for another player...");
		}

		Rect backRect = new Rect(xpos + 30, ypos + height - 60, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (GUI.Button(backRect, _languageHandler.ShowTranslation("Back", LanguagesSupported.en), buttonStyle) || (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape))
		{
			Click();
			if (IsNetwork)
			{
				// The hosted game stays open and listed while the host looks at the lobby;
				// leaving the lobby closes it.
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.LobbyGUI, 0, false);
			}
			else
			{
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.MultiplayerOptions, 0, false);
			}
		}

		Rect nextRect = new Rect(xpos + width - 30 - buttonStyle.fixedWidth, backRect.y, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (IsNetwork && !hosting && !Network.isClient)
		{
			if (GUI.Button(nextRect, _languageHandler.ShowTranslation("Host", LanguagesSupported.en), buttonStyle))
			{
				Click();
				Host();
			}
		}
		else if (hosting && Network.connections.Length == 0 || listMPLevels.Count == 0 || Network.isClient)
		{
			GUI.Button(nextRect, _languageHandler.ShowTranslation("Start", LanguagesSupported.en), buttonGreyedStyle);
		}
		else if (GUI.Button(nextRect, _languageHandler.ShowTranslation("Start", LanguagesSupported.en), buttonStyle))
		{
			Click();
			if (hosting)
			{
				networkView.RPC("HostSettings", RPCMode.OthersBuffered, selectedMap, selectedunitTypesIndex, maxUnits, maxXP, maxRank, maxEquipment, maxTimer);
			}
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.PlayerSelectionMult, 0, false);
		}
	}

	/// <summary>
	/// Starts the server for one other player and lists the game with the master server; a
	/// password, if any, is asked of every player who joins.
	/// </summary>
	private void Host()
	{
		Network.incomingPassword = password;
		NetworkConnectionError error = Network.InitializeServer(1, port, false);
		if (error == NetworkConnectionError.NoError)
		{
			MasterServer.RegisterHost(PlayerSelectionMultipGUI.instance.gameName, gameName, listMPLevels[selectedMap].scene);
		}
		else
		{
			Debug.LogError("Could not start the server: " + error);
		}
	}

	/// <summary>
	/// The client takes the host's limits and goes on to the squad screen with it.
	/// </summary>
	[RPC]
	void HostSettings(int map, int unitTypesIndex, int units, int xp, int rank, int equipment, float timer)
	{
		selectedMap = map;
		selectedunitTypesIndex = unitTypesIndex;
		maxUnits = units;
		maxXP = xp;
		maxRank = rank;
		maxEquipment = equipment;
		maxTimer = timer;
		GamePlay.instance.SwitchGUIState(GamePlay.MenuState.PlayerSelectionMult, 0, false);
	}

	void OnPlayerDisconnected(NetworkPlayer player)
	{
		Network.RemoveRPCs(player);
		Network.DestroyPlayerObjects(player);
	}

	private void Label(float x, float y, string text, bool translate = true)
	{
		GUIContent content = new GUIContent(translate ? _languageHandler.ShowTranslation(text, LanguagesSupported.en) : text);
		Vector2 size = textStyle.CalcSize(content);
		GUI.Label(new Rect(x, y, size.x, size.y), content, textStyle);
	}

	/// <summary>
	/// One row: the setting's name, its value and the arrows that step through the count
	/// choices. Returns the chosen index.
	/// </summary>
	private int Choice(float xpos, ref float y, string name, string value, int index, int count, bool editable)
	{
		Label(xpos + 30, y, name);
		GUIContent content = new GUIContent(value);
		Vector2 size = textStyle.CalcSize(content);
		GUI.Label(new Rect(xpos + 330 - size.x / 2, y, size.x, size.y), content, textStyle);
		if (editable && count > 0)
		{
			if (GUI.Button(new Rect(xpos + 200, y, 28, 28), "<", buttonStyle))
			{
				Click();
				index = (index + count - 1) % count;
			}
			if (GUI.Button(new Rect(xpos + 432, y, 28, 28), ">", buttonStyle))
			{
				Click();
				index = (index + 1) % count;
			}
		}
		y += 40;
		return index;
	}

	private void Click()
	{
		if (GameObject.FindGameObjectWithTag("HUD").audio != null)
		{
			GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
		}
	}
}
