/*
 * Draws an in-game pause menu centred on screen with Unity's immediate-mode GUI: a background
 * texture with six stacked buttons for resume, save, load, options, quit to title screen and quit
 * to desktop. OnGUI rebuilds the whole layout every frame. Clicks go to GamePlay when its object
 * exists and is active, and otherwise to GamePlayBMode if that instance exists. Save and load are
 * drawn greyed and ignore clicks unless GamePlay is active. Both quit buttons open a confirmation
 * window that is handed Quit or QuitGame as its callback, and those methods act only when the
 * player confirms.
 */
using UnityEngine;

public class GameMenu : MonoBehaviour {
	
	/// <summary>
	/// buttonOffsetY is the gap from the top of the background texture to the first button;
	/// buttonSpacingY is the gap left between one button's bottom edge and the next button's top.
	/// </summary>
	public int buttonOffsetY, buttonSpacingY;
	
	public Texture textureMainMenu;
	
	public GameObject confirmGUI;
	
	public GUIStyle buttonStyle;
	
	/// <summary>
	/// Greyed buttons are drawn with this style and their GUI.Button result is discarded, so
	/// clicking them does nothing.
	/// </summary>
	public GUIStyle buttonGreyedStyle;
	
	private CameraWorldMap camera;
	private AudioClip soundButtonClick;
	
	private LanguageHandler _languageHandler;
	
	public static GameMenu instance;
	
	void Awake()
	{
		// Static handle set on wake; if more than one GameMenu wakes, the last one to run Awake
		// overwrites it.
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraWorldMap>();
	}
	
	void OnGUI () {
		// The language handler is looked up on the first OnGUI call and cached; if no object named
		// OptionsMenu exists, Find returns null and the GetComponent call throws.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
		// In Unity, GUI elements with a lower depth draw on top, so this menu layers under
		// anything using depth 0 or 1.
		GUI.depth = 2;
		// The click sound is read again from the shared style library every frame, so changes made
		// there are picked up.
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		
		//draw main gui menu we are going to use for almost all areas to start
		Rect mainMenuPos = new Rect( Screen.width / 2 - textureMainMenu.width/2, Screen.height / 2 - textureMainMenu.height/2, textureMainMenu.width, textureMainMenu.height );
		// The rect is centred on screen; for example, a 400x600 texture on a 1920x1080 screen
		// starts at (760, 240).
		GUI.DrawTexture(mainMenuPos, textureMainMenu);
		
		//start drawing buttons next
		//resume
			float startPositionX = mainMenuPos.x + textureMainMenu.width/2 - buttonStyle.normal.background.width/2;//for a guide this is in the middle
		// Every button uses the size of buttonStyle's normal background and is centred within the
		// texture. Each later button starts at the previous button's yMax plus buttonSpacingY, so
		// with an offset of 100, a height of 50 and a spacing of 10, buttons start 100, 160 and
		// 220 below the texture's top.
		Rect resumeButtonPos = new Rect( startPositionX, mainMenuPos.y + buttonOffsetY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		// Labels pass their English text to ShowTranslation together with LanguagesSupported.en.
		if (GUI.Button( resumeButtonPos, new GUIContent(_languageHandler.ShowTranslation("Resume Game", LanguagesSupported.en)), buttonStyle))
		{
			// If no HUD-tagged object exists, FindGameObjectWithTag returns null and this line
			// throws before any menu state changes.
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			
			// With GamePlay active, resume clears its menu and then returns it to its previous
			// game state. With GamePlay inactive or absent, only GamePlayBMode's menu is cleared.
			if (GamePlay.instance != null)
			{
				if (GamePlay.instance.gameObject.activeSelf)
				{
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
					GamePlay.instance.SwitchToPreviousGameState();
				}
				else if (GamePlayBMode.INSTANCE != null)
				{
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
				}
			}
			else if (GamePlayBMode.INSTANCE != null)
			{
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
			}
		}
		//save game
		Rect saveGameButtonPos = new Rect( startPositionX, resumeButtonPos.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		if (GamePlay.instance != null)
		{
			if (GamePlay.instance.gameObject.activeSelf)
			{
				// Saving is blocked while an Event state is queued in GamePlay or while iron-man
				// mode is on.
				if (GamePlay.instance.QueueContainsState(GamePlay.GameState.Event) || GamePlay.instance.isIronMan)
				{
					GUI.Button( saveGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Save Game", LanguagesSupported.en)), buttonGreyedStyle);
				}
				else if (GUI.Button( saveGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Save Game", LanguagesSupported.en)), buttonStyle))
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
					}
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.SaveMenu);
				}
			}
			else
			{
				GUI.Button( saveGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Save Game", LanguagesSupported.en)), buttonGreyedStyle);
			}
		}
		else
		{
			GUI.Button( saveGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Save Game", LanguagesSupported.en)), buttonGreyedStyle);
		}
		//LOAD
		Rect loadGameButtonPos = new Rect( startPositionX, saveGameButtonPos.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		// Loading is clickable whenever GamePlay is active; unlike saving, a queued event or
		// iron-man mode does not block it.
		if (GamePlay.instance != null)
		{
			if (GamePlay.instance.gameObject.activeSelf)
			{
				if (GUI.Button( loadGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Load Game", LanguagesSupported.en)), buttonStyle))
				{
					if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					{
						GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
					}
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.LoadMenu);
				}
			}
			else
			{
				GUI.Button( loadGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Load Game", LanguagesSupported.en)),buttonGreyedStyle);
			}
		}
		else
		{
			GUI.Button( loadGameButtonPos, new GUIContent(_languageHandler.ShowTranslation("Load Game", LanguagesSupported.en)),buttonGreyedStyle);
		}
		
		//OPTIONS
		Rect optionsButtonPos = new Rect( startPositionX, loadGameButtonPos.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		if (GUI.Button( optionsButtonPos, new GUIContent(_languageHandler.ShowTranslation("Options", LanguagesSupported.en)), buttonStyle))
		{
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			//This checks to see if GamePlay exists. It if does it checks if it SHOULD be activated
			if (GamePlay.instance != null)
			{
				// Options follows the same routing order as resume but changes no game state; the
				// log lines record which branch ran.
				Debug.Log("GamePlay instance exists");
				if (GamePlay.instance.gameObject.activeSelf)
				{
					Debug.Log("Activate GamePlay, point A");
					GamePlay.instance.SwitchGUIState(GamePlay.MenuState.Options);
				}
				else if (GamePlayBMode.INSTANCE != null)
				{
					Debug.Log("Activate GamePlayBMode, point B");
					GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Options);
				}
				else
				{
					Debug.Log("Nothing, Point C");
				}
			}
			else if (GamePlayBMode.INSTANCE != null) //If it wasn't GamePlay it checks to see if B Mode should be activated.
			{
				Debug.Log("Activate GamePlayBMode, point D");
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.Options);
			}
			
			else
			{
				Debug.Log("Nothing at all, point E");
			}
		}
		//QUIT TO MENU
		Rect quitToMenuButtonPos = new Rect( startPositionX, optionsButtonPos.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		if (GUI.Button( quitToMenuButtonPos, new GUIContent(_languageHandler.ShowTranslation("Main Menu", LanguagesSupported.en)), buttonStyle))
		{
			//sound
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			//create confirm gui
			GameObject confirmWindow = (GameObject)Instantiate(confirmGUI);
			ConfirmDelegate confirmLoad = new ConfirmDelegate(Quit);
			confirmWindow.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Quit to main menu?", LanguagesSupported.en),_languageHandler.ShowTranslation("Quit", LanguagesSupported.en),_languageHandler.ShowTranslation("Cancel", LanguagesSupported.en),confirmLoad);
		}
		
		//QUIT TO TITLE
		Rect quitToTitleButtonPos = new Rect( startPositionX, quitToMenuButtonPos.yMax + buttonSpacingY, buttonStyle.normal.background.width, buttonStyle.normal.background.height );
		if (GUI.Button( quitToTitleButtonPos, new GUIContent(_languageHandler.ShowTranslation("Quit Game", LanguagesSupported.en)), buttonStyle))
		{
			//sound
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
			//create confirm gui
			GameObject confirmWindow = (GameObject)Instantiate(confirmGUI);
			ConfirmDelegate confirmLoad = new ConfirmDelegate(QuitGame);
			confirmWindow.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Quit to desktop?", LanguagesSupported.en),_languageHandler.ShowTranslation("Quit", LanguagesSupported.en),_languageHandler.ShowTranslation("Cancel", LanguagesSupported.en),confirmLoad);
		}
	
	
	}
	
	/// <summary>
	/// On confirmation, Quit first disconnects a networked combat session and destroys any
	/// SceneTransitionManager object. It then loads TitleScreen through the LoadingVideo coroutine
	/// if a LoadingVideo-tagged object exists, or directly otherwise. A false argument does
	/// nothing.
	/// </summary>
	public void Quit(bool confirmed)
	{
		if (confirmed)
		{
			//Networking
			if (CombatLoader.combatMode == CombatMode.Networking)
			{
				if (Network.isClient)
				{
					Network.Disconnect();
				}
				else if (Network.isServer)
				{
					Network.Disconnect();
				}
			}//End Networking
			if (GameObject.Find("SceneTransitionManager") != null)
			{
				Destroy(GameObject.Find("SceneTransitionManager"));
			}
			if (GameObject.FindGameObjectWithTag("LoadingVideo") != null)
			{
				StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("TitleScreen", false)); 
			}
			else
				Application.LoadLevel("TitleScreen");
		}
	}
	
	/// <summary>
	/// On confirmation, a networked server also unregisters from the master server before
	/// disconnecting, so that its listing is removed. Application.Quit has no effect inside the
	/// editor.
	/// </summary>
	public void QuitGame(bool confirmed)
	{
		if (confirmed)
		{
			if (CombatLoader.combatMode == CombatMode.Networking)
			{
				if (Network.isClient)
				{
					Network.Disconnect();
				}
				else if (Network.isServer)
				{
					MasterServer.UnregisterHost();
					Network.Disconnect();
				}
			}
			Application.Quit();
		}
	}
}
