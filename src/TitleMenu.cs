/*
 * Draws the title screen every GUI pass: a centered background texture with a column of seven
 * large buttons below it, all hidden while the credits are showing. Each button first plays a
 * click sound through the audio source on the HUD-tagged object, if it has one. It then asks the
 * shared GamePlay instance to switch menu state, starts the credits, or opens a quit confirmation
 * dialog. Awake stores solo play mode, and Start caches styles, the click sound, a camera and the
 * Credits component, so objects named "Camera" and "Credits" must exist before the first OnGUI
 * call.
 */
using UnityEngine;

public class TitleMenu : MonoBehaviour 
{
	public Texture textureMainMenu;
	
	/// <summary>
	/// Pixel distance from the top of the menu texture to the first button; buttonSpacingY is the
	/// vertical gap between consecutive buttons.
	/// </summary>
	public int buttonOffsetY = 132;
	public int buttonSpacingY = 16;
	
	public GameObject confirmGUI;
	
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	
	private Camera camera;
	
	private AudioClip soundButtonClick;
	
	private Credits credits;
	private bool showCredits;
	private bool showingCredits;

	private LanguageHandler _languageHandler;
	
	private void Awake()
	{
		// Awake runs before Start, so each time this component wakes the stored "PlayMode"
		// preference is reset to solo.
		PlayerPrefs.SetString("PlayMode", CombatMode.Solo.ToString());
		
	}
	
	// Use this for initialization
	void Start () 
	{
		buttonStyle = GUIStyleLibrary.Instance.buttonLargeStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonLargeGreyedStyle;
		
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		
		camera = GameObject.Find("Camera").GetComponent<Camera>();
		
		credits = GameObject.Find("Credits").GetComponent<Credits>();
	}
	
	private void OnGUI()
	{
		// The language handler is looked up on the first GUI pass rather than in Start and is
		// reused afterwards, so an object named "OptionsMenu" must exist by then.
		if (_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		}
			
		// Higher GUI.depth values draw behind lower ones, so this menu sits beneath GUI scripts
		// that use a smaller depth.
		GUI.depth = 10;
		
		if (!credits.ShowingCredits)
		{
			//draw the focus window and the frame
			Rect rectMainMenu = new Rect(Screen.width/2 - textureMainMenu.width / 2, 
										Screen.height/2 - textureMainMenu.height / 2, 
										textureMainMenu.width,
										textureMainMenu.height);
			GUI.DrawTexture(rectMainMenu, textureMainMenu);
			
			// This uses integer division. For example, a 512-wide menu texture and a 256-wide
			// button background give centeredX = x + (256 - 128) = x + 128.
			float centeredX = rectMainMenu.x + (textureMainMenu.width/2 - buttonStyle.normal.background.width/2);

			
			// Each button takes its size from the large style's normal background. Each later
			// button starts buttonSpacingY below the previous button's yMax, so the column grows
			// downward in this order.
			Rect rectBtnNewGame = new Rect(centeredX, 
										rectMainMenu.y + buttonOffsetY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnNewGame, new GUIContent(_languageHandler.ShowTranslation("New Game", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.CampaignSelection, 0);
			}
			
			Rect rectBtnLoadGame = new Rect(centeredX, 
										rectBtnNewGame.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnLoadGame, new GUIContent(_languageHandler.ShowTranslation("Load Game", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.LoadMenu, 0);
			}
			
			Rect rectBtnMultiplayer = new Rect(centeredX, 
										rectBtnLoadGame.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			// In demo mode the Multiplayer button is still drawn, but in the greyed style, and its
			// result is ignored, so clicking it does nothing.
			if (GamePlay.instance.isDemo)
				GUI.Button(rectBtnMultiplayer, new GUIContent(_languageHandler.ShowTranslation("Multiplayer", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeGreyedStyle);
			else if (GUI.Button(rectBtnMultiplayer, new GUIContent(_languageHandler.ShowTranslation("Multiplayer", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.MultiplayerOptions, 0);
			}
			
			Rect rectBtnCodex = new Rect(centeredX, 
										rectBtnMultiplayer.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnCodex, new GUIContent(_languageHandler.ShowTranslation("Codex", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.Codex, 0);
			}
			
			Rect rectBtnOptions = new Rect(centeredX, 
										rectBtnCodex.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnOptions, new GUIContent(_languageHandler.ShowTranslation("Options", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.Options, 0);
			}
			
			Rect rectBtnCredits = new Rect(centeredX, 
										rectBtnOptions.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnCredits, new GUIContent(_languageHandler.ShowTranslation("Credits", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				// Unlike the other buttons, this one leaves the menu state unchanged and calls
				// Begin on the Credits component. The menu then draws nothing while that component
				// reports ShowingCredits.
				credits.Begin();
			}
			
			Rect rectBtnQuit = new Rect(centeredX, 
										rectBtnCredits.yMax + buttonSpacingY, 
										buttonStyle.normal.background.width,
										buttonStyle.normal.background.height);
			
			if (GUI.Button(rectBtnQuit, new GUIContent(_languageHandler.ShowTranslation("Quit Game", LanguagesSupported.en, false)), GUIStyleLibrary.Instance.buttonLargeStyle))
			{
				if (GameObject.FindGameObjectWithTag("HUD").audio != null)
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				
				// Each click creates a new dialog from the confirmGUI prefab and gives it
				// translated prompt and button labels, plus Quit as the callback.
				GameObject confirm = (GameObject)Instantiate(confirmGUI);
                
                ConfirmDelegate del = new ConfirmDelegate(Quit);
                
				confirm.GetComponent<ConfirmGUI>().AssignVariables( _languageHandler.ShowTranslation("Quit to desktop?", LanguagesSupported.en, false),
                                                                    _languageHandler.ShowTranslation("Quit", LanguagesSupported.en, false), 
                                                                    _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en, false),
                                                                    del);
			}
		}
	}

	/// <summary>
	/// This is the callback invoked by the confirmation dialog. A false argument leaves the game
	/// running. Application.Quit has no effect inside the Unity editor.
	/// </summary>
	public void Quit(bool confirmed)
    {
        if (confirmed)
        {
            Application.Quit();
        }
    }
}
