/*
 * Draws a menu texture centred on screen with three stacked buttons (hotseat, network, back),
 * using Unity's immediate-mode GUI. Start caches the button style, click sound and scene objects.
 * OnGUI recomputes the layout from the texture and button background sizes on every call. Each
 * button plays the click on the HUD object's audio source when it has one, then switches the
 * game's menu state. Releasing Escape does the same as Back.
 */
using UnityEngine;

public class MultiplayerOptions : MonoBehaviour
{
	public Texture textureMainMenu;
	public int buttonOffsetY = 190;	// Y Offset for the buttons from the top
	public int buttonSpacingY = 32;	// vertical spacing between buttons
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	private Camera camera;
	private AudioClip soundButtonClick;
	private Credits credits;
	private bool showCredits = false;
	private bool showingCredits = false;
	private LanguageHandler _languageHandler;
	
	void Start()
	{
		this.buttonStyle = GUIStyleLibrary.Instance.buttonLargeStyle;
		this.buttonGreyedStyle = GUIStyleLibrary.Instance.buttonLargeGreyedStyle;
		this.soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		camera = GameObject.Find("Camera").GetComponent<Camera>();
		credits = GameObject.Find("Credits").GetComponent<Credits>();
		this._languageHandler = LanguageHandler.Instance;
	}
	
	void OnGUI()
	{
		// Re-reads the singleton on each call while the cached reference is still null.
		if(this._languageHandler == null)
		{
			this._languageHandler = LanguageHandler.Instance;
		}
		// A higher depth draws this GUI behind GUI using a lower depth.
		GUI.depth = 10;
        Rect mainMenuRect = new Rect(Screen.width / 2 - textureMainMenu.width / 2, Screen.height / 2 - textureMainMenu.height / 2, textureMainMenu.width, textureMainMenu.height);
        GUI.DrawTexture(mainMenuRect, textureMainMenu);
        
		// Centres buttons in the texture: texture at x 100, width 600, button width 200 gives 100
		// + 300 - 100 = 300.
		float xPos = mainMenuRect.x + textureMainMenu.width / 2 - buttonStyle.normal.background.width / 2;
		
		Rect hotseatRect = new Rect(xPos, mainMenuRect.y + buttonOffsetY, buttonStyle.normal.background.width, buttonStyle.normal.background.height);
		// Each button starts spacing below the previous button's bottom; with height 40 and
		// spacing 32, the tops sit 190, 262 and 334 below the texture's top.
		Rect networkGameButton = new Rect(xPos, hotseatRect.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height);
		Rect backButton = new Rect(xPos, networkGameButton.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height);

		
		if (GUI.Button(hotseatRect, new GUIContent(this._languageHandler.ShowTranslation("Hotseat", LanguagesSupported.en, false)), buttonStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
			}
			// Stores the mode as its enum name; the network button does not set this key.
			PlayerPrefs.SetString("PlayMode", CombatMode.Hotseat.ToString());
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.HostGUI, 0, false);
		}
		
		if (GUI.Button(networkGameButton,  new GUIContent(this._languageHandler.ShowTranslation("Network", LanguagesSupported.en, false)), buttonStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
			}
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.LobbyGUI, 0, false);
		}
		
		// OnGUI runs once per GUI event, so checking for the Escape key-up event fires Back once
		// per release.
		if (GUI.Button(backButton,  new GUIContent(this._languageHandler.ShowTranslation("Back", LanguagesSupported.en, false)), buttonStyle) || (Event.current.type == EventType.KeyUp && Event.current.keyCode == KeyCode.Escape))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(this.soundButtonClick);
			}
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0, false);
		}
	}
}
