/*
 * Lists the games the master server reports under the game type in
 * PlayerSelectionMultipGUI.instance.gameName and lets the player pick one, join it, refresh the
 * list, host, or go back. OnEnable and Refresh request the list, OnMasterServerEvent stores it in
 * hosts, and OnGUI draws it every frame. Joining a password-guarded game first opens a popup whose
 * callback, PasswordEntered, connects with the typed text. A successful connection moves to the
 * host panel, and a failure opens a message popup. The awaitingConfirmation flag is shared by both
 * popups and disables the lobby's controls while either is open.
 */
using UnityEngine;

/// <summary>
/// The network lobby of the title screen: the player's name, the games the master server lists,
/// and the ways to join one of them or to host a new one. A game with a password asks for it
/// before joining.
/// </summary>
public class LobbyGUI : MonoBehaviour
{
	public Texture textureBackground;
	public Texture highlight;
	public GameObject passwordPopupPrefab;
	public GameObject messagePopupPrefab;

	/// <summary>
	/// Starts as an empty array so OnGUI can read its Length before the first host list arrives.
	/// </summary>
	private HostData[] hosts = new HostData[0];
	/// <summary>
	/// Compared by reference against the entries of hosts; cleared on open and on Refresh, so Join
	/// stays greyed until a game is clicked again.
	/// </summary>
	private HostData selectedHost;
	private GameObject passwordPopup;
	/// <summary>
	/// Set when the password prompt or the failure message opens; only their callbacks clear it.
	/// </summary>
	private bool awaitingConfirmation;
	private Vector2 scrollviewposition;
	/// <summary>
	/// Mirrors the "playerName" PlayerPrefs key, which HostGUI also reads to name a hosted game.
	/// </summary>
	private string playerName;

	private GUIStyle titleStyle;
	private GUIStyle headlineStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	private GUIStyle buttonInvisibleStyle;
	private GUIStyle textbox;
	private AudioClip soundButtonClick;
	private LanguageHandler _languageHandler;

	void Start()
	{
		titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		headlineStyle = GUIStyleLibrary.Instance.headline18Style;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
		buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;
		textbox = GUIStyleLibrary.Instance.textboxStyle;
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
	}

	/// <summary>
	/// Each time the lobby opens it asks the master server for the games of this type.
	/// </summary>
	void OnEnable()
	{
		playerName = PlayerPrefs.GetString("playerName");
		selectedHost = null;
		MasterServer.RequestHostList(PlayerSelectionMultipGUI.instance.gameName);
	}

	void OnMasterServerEvent(MasterServerEvent msEvent)
	{
		if (msEvent == MasterServerEvent.HostListReceived)
		{
			// PollHostList returns what the last request fetched, and the whole array is replaced.
			hosts = MasterServer.PollHostList();
		}
	}

	void OnGUI()
	{
		if (_languageHandler == null)
		{
			_languageHandler = LanguageHandler.Instance;
		}
		GUI.depth = 10;
		int width = 720;
		int height = 640;
		int xpos = Screen.width / 2 - width / 2;
		int ypos = Screen.height / 2 - height / 2;
		GUI.DrawTexture(new Rect(xpos, ypos, width, height), textureBackground);

		GUIContent headline = new GUIContent(_languageHandler.ShowTranslation("Lobby", LanguagesSupported.en));
		Vector2 size = titleStyle.CalcSize(headline);
		GUI.Label(new Rect(xpos + width / 2 - size.x / 2, ypos + 10, size.x, size.y), headline, titleStyle);

		// Nothing below the password prompt or a message may be clicked while it is open.
		GUI.enabled = !awaitingConfirmation;

		GUIContent nameLabel = new GUIContent(_languageHandler.ShowTranslation("Player Name", LanguagesSupported.en));
		size = headlineStyle.CalcSize(nameLabel);
		GUI.Label(new Rect(xpos + 30, ypos + 70, size.x, size.y), nameLabel, headlineStyle);
		string typedName = GUI.TextField(new Rect(xpos + 220, ypos + 70, 220, 28), playerName, textbox);
		// Comparing first means PlayerPrefs is written only on an actual edit, not on every OnGUI
		// pass.
		if (typedName != playerName)
		{
			playerName = typedName;
			PlayerPrefs.SetString("playerName", playerName);
		}

		// One row per listed game: its name, the map, how many have joined, and whether a
		// password guards it. A click selects the game.
		int rowHeight = 40;
		Rect listRect = new Rect(xpos + 20, ypos + 120, width - 40, height - 200);
		// The content height is the view height or 40 per game, whichever is larger: with the
		// 440-pixel view, 12 games give 480 and the list scrolls.
		scrollviewposition = GUI.BeginScrollView(listRect, scrollviewposition, new Rect(0, 0, listRect.width - 20, Mathf.Max(listRect.height, hosts.Length * rowHeight)));
		if (hosts.Length == 0)
		{
			GUIContent none = new GUIContent(_languageHandler.ShowTranslation("No games found", LanguagesSupported.en));
			GUI.Label(new Rect(10, 10, textStyle.CalcSize(none).x, textStyle.CalcSize(none).y), none, textStyle);
		}
		for (int i = 0; i < hosts.Length; i++)
		{
			HostData host = hosts[i];
			// Rows match the content width and stack 40 pixels apart, so row i starts at i * 40.
			Rect row = new Rect(0, i * rowHeight, listRect.width - 20, rowHeight);
			if (host == selectedHost)
			{
				GUI.DrawTexture(row, highlight);
			}
			// The invisible-style button covers the whole row and is drawn after the highlight, so
			// the highlight shows through while the row takes the click.
			if (GUI.Button(row, host.gameName, buttonInvisibleStyle))
			{
				Click();
				selectedHost = host;
			}
			// The comment field carries the map's scene name, which HostGUI passes to
			// RegisterHost.
			string info = host.comment + "  " + host.connectedPlayers + "/" + host.playerLimit;
			if (host.passwordProtected)
			{
				info += "  " + _languageHandler.ShowTranslation("Password", LanguagesSupported.en);
			}
			GUIContent infoContent = new GUIContent(info);
			size = textStyle.CalcSize(infoContent);
			GUI.Label(new Rect(row.xMax - size.x - 10, row.y + rowHeight / 2 - size.y / 2, size.x, size.y), infoContent, textStyle);
		}
		GUI.EndScrollView();

		float buttonY = ypos + height - 60;
		// Four buttons share the width with five equal gaps; a 120-pixel button width gives (720 -
		// 480) / 5 = 48.
		float spacing = (width - 4 * buttonStyle.fixedWidth) / 5f;
		Rect backRect = new Rect(xpos + spacing, buttonY, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		// Escape is checked separately because GUI.enabled stops controls but not key events, so
		// it is ignored while a popup is open.
		if (GUI.Button(backRect, _languageHandler.ShowTranslation("Back", LanguagesSupported.en), buttonStyle) || (!awaitingConfirmation && Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape))
		{
			Click();
			// Leaving the lobby closes a game this player still hosts.
			StartCoroutine(PlayerSelectionMultipGUI.instance.LeaveLobby());
			// The coroutine runs on this object, and the menu switches at once rather than after
			// it finishes.
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.MultiplayerOptions, 0, false);
		}
		Rect refreshRect = new Rect(backRect.xMax + spacing, buttonY, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (GUI.Button(refreshRect, _languageHandler.ShowTranslation("Refresh", LanguagesSupported.en), buttonStyle))
		{
			Click();
			selectedHost = null;
			MasterServer.RequestHostList(PlayerSelectionMultipGUI.instance.gameName);
		}
		Rect hostRect = new Rect(refreshRect.xMax + spacing, buttonY, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (GUI.Button(hostRect, _languageHandler.ShowTranslation("Host Game", LanguagesSupported.en), buttonStyle))
		{
			Click();
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0, false);
		}
		Rect joinRect = new Rect(hostRect.xMax + spacing, buttonY, buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		if (selectedHost == null)
		{
			// Drawn greyed for layout only; its click result is discarded.
			GUI.Button(joinRect, _languageHandler.ShowTranslation("Join", LanguagesSupported.en), buttonGreyedStyle);
		}
		else if (GUI.Button(joinRect, _languageHandler.ShowTranslation("Join", LanguagesSupported.en), buttonStyle))
		{
			Click();
			if (selectedHost.passwordProtected)
			{
				awaitingConfirmation = true;
				passwordPopup = (GameObject)Instantiate(passwordPopupPrefab);
				// PasswordEntered is handed over as the callback that both of the popup's buttons
				// end in.
				passwordPopup.GetComponent<PasswordNeededPopup>().AssignVariables(_languageHandler.ShowTranslation("Password", LanguagesSupported.en), _languageHandler.ShowTranslation("Join", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), PasswordEntered);
			}
			else
			{
				// Connects without a password when the host has none.
				Network.Connect(selectedHost);
			}
		}
		// GUI.enabled is global GUI state, so it is restored for anything drawn after this pass.
		GUI.enabled = true;
	}

	/// <summary>
	/// The password prompt closes either way; Join tries the typed password.
	/// </summary>
	void PasswordEntered(bool wasConfirmed)
	{
		// Reads the typed password before the popup object is destroyed.
		string typed = passwordPopup.GetComponent<PasswordNeededPopup>().password;
		Destroy(passwordPopup);
		awaitingConfirmation = false;
		if (wasConfirmed)
		{
			Network.Connect(selectedHost, typed);
		}
	}

	void OnConnectedToServer()
	{
		// On the client, HostGUI greys Start and waits for the host's buffered HostSettings call,
		// which moves it on to the squad screen.
		GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0, false);
	}

	/// <summary>
	/// A refused join is told in a message; a wrong password says so.
	/// </summary>
	void OnFailedToConnect(NetworkConnectionError error)
	{
		string text = "Could not connect to the game";
		if (error == NetworkConnectionError.InvalidPassword)
		{
			text = "Wrong password";
		}
		else if (error == NetworkConnectionError.TooManyConnectedPlayers)
		{
			text = "The game is full";
		}
		// Blocks the lobby again until MessageClosed clears the flag.
		awaitingConfirmation = true;
		GameObject message = (GameObject)Instantiate(messagePopupPrefab);
		message.GetComponent<PopupMultiMessage>().AssignVariables(_languageHandler.ShowTranslation(text, LanguagesSupported.en), _languageHandler.ShowTranslation("Accept", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), MessageClosed);
	}

	void MessageClosed(bool wasConfirmed)
	{
		// Both of the message's buttons only close it.
		awaitingConfirmation = false;
	}

	private void Click()
	{
		if (GameObject.FindGameObjectWithTag("HUD").audio != null)
		{
			GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
		}
	}
}
