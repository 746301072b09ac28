/*
 * Draws a centred load-game window with a scrollable list of saves and Back, Delete and Load
 * buttons, all rebuilt on each OnGUI pass. One click on a row selects it, and a second click on
 * the same row within 0.3 seconds loads it. On the title screen a load runs at once; elsewhere a
 * ConfirmGUI is spawned with Load as its callback, and Delete always asks first. The Load and
 * Delete callbacks clear awaitingConfirmation and reload the list from SaveAndLoadManager after
 * acting.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LoadMenu : MonoBehaviour {

	private List<SaveInfo> saves;
	private SaveInfo selectedSave;
	/// <summary>
	/// Time.time of the last selecting click, compared against the next click for the 0.3-second
	/// double-click test.
	/// </summary>
	private float lastClick;
	/// <summary>
	/// Height in pixels of the strip under the list that holds the three buttons; the scroll view
	/// stops this far above the window's bottom.
	/// </summary>
	private int bottomInfoBar = 52; // Saving/Loading I/O info bar

	public Texture vertileableLeft;
	public Texture hortileableTop;
	public Texture vertileableRight;
	public Texture hortileableBottom;
	public Texture background;
	public Texture topleftcorner;
	public Texture botleftcorner;
	public Texture toprightcorner;
	public Texture botrightcorner;
	
	public Texture topLineLeft;
	public Texture topLineMiddle;
	public Texture topLineRight;
	public Texture botLineLeft;
	public Texture botLineMiddle;
	public Texture botLineRight;
	public Texture highlight;
	public Texture mouseover;
	/// <summary>
	/// Serves both as the x indent of the row labels and as the first label's y offset. Each row's
	/// top is its label y minus this value, so the first row starts at the top of the scroll
	/// content.
	/// </summary>
	public int offsetSaveName;
	public int offsetYSaveTime;

	public GameObject confirmGUI;
	/// <summary>
	/// True from spawning a ConfirmGUI until Load or Delete is called back; while it is set,
	/// hovered rows get no mouseover highlight.
	/// </summary>
	private bool awaitingConfirmation;
	
	private Vector2 scrollviewposition;
	
	private GUIStyle titleStyle;
	private GUIStyle headlineStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	private GUIStyle buttonInvisibleStyle;
    private GUIStyle textbox;

	/// <summary>
	/// Thickness of the window border; the corners and edges are drawn outside the window rect.
	/// </summary>
	public int texturesize;

	private LanguageHandler _languageHandler;

		// Use this for initialization
	void Start () 
	{
		titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		headlineStyle = GUIStyleLibrary.Instance.headline18Style;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
		buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;
		textbox = GUIStyleLibrary.Instance.textboxStyle;
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnGUI() 
	{
        // The handler is looked up once, by the object name OptionsMenu, and kept for later
        // passes.
        if (_languageHandler == null)
        {
            _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }
        
		// A depth of 10 draws this window behind GUI that has lower depth values.
		GUI.depth = 10;
		GUI.skin = GUIStyleLibrary.Instance.guiskin;
		int width = 480;
		int height = 640;
		int xpos = Screen.width/2 - width/2;
		int ypos = Screen.height/2 - height/2;
		DrawTutorialWindowOutline(Screen.width/2 - width/2,Screen.height/2 - height/2,width,height);
		int upperytoffset = 0;
		
		GUIContent headline = new GUIContent(_languageHandler.ShowTranslation("Load Game", LanguagesSupported.en));
		GUI.Label(new Rect(xpos + width/2 - titleStyle.CalcSize(headline).x/2,ypos + upperytoffset,titleStyle.CalcSize(headline).x,
		                   titleStyle.CalcSize(headline).y),headline,titleStyle);
		// upperytoffset adds up the title height and then the separator height, so the scroll view
		// starts right below them. Its height is 640 minus that offset minus bottomInfoBar.
		upperytoffset += (int)titleStyle.CalcSize(headline).y;


		
		GUI.DrawTexture(new Rect(xpos, ypos+upperytoffset, 8, 8), topLineLeft);
		TileTexture(topLineMiddle, new Rect(0, 0, 8, 8), new Rect(xpos + 8, ypos+upperytoffset, width - 8 - 8, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos + width - 8, ypos+upperytoffset, 8, 8), topLineRight);
		
		upperytoffset += topLineLeft.height;
		
		Rect _scrollSaves = new Rect(xpos,ypos + upperytoffset,width,height-upperytoffset- bottomInfoBar);
		// The content rect begins at (xpos, ypos) and holds one more row than there are saves;
		// rows are laid out in that content space.
		scrollviewposition = GUI.BeginScrollView(_scrollSaves, scrollviewposition, new Rect(xpos,ypos,width - 25, (saves.Count + 1) *highlight.height));
		// Maps the mouse into scroll content coordinates. Input.mousePosition has its origin at
		// the bottom, so Screen.height - y gives the GUI y, and subtracting upperytoffset -
		// scroll.y aligns it with the row rects. With upperytoffset 40 and a scroll of 100, a GUI
		// y of 300 becomes content y 360.
		int scrollyoffset = upperytoffset - (int)scrollviewposition.y;
		int ytoffset = offsetSaveName;
		
		foreach(SaveInfo save in saves)
		{
			if(selectedSave.Equals(save))
			{
				
				GUI.DrawTexture(new Rect(xpos,ypos+ytoffset - offsetSaveName,highlight.width,highlight.height),highlight);
			}
			else
			{
				Rect rect = new Rect(xpos,ypos+ytoffset - offsetSaveName,highlight.width,highlight.height);
				if(rect.Contains(new Vector2(Input.mousePosition.x,Screen.height - Input.mousePosition.y - scrollyoffset)) && !awaitingConfirmation)
				{
					GUI.DrawTexture(new Rect(xpos,ypos+ytoffset - offsetSaveName,mouseover.width,mouseover.height),mouseover);
				}
			}
			
			GUIContent savename = new GUIContent(save.filename);
			GUI.Label(new Rect(xpos + offsetSaveName, ypos + ytoffset, headlineStyle.CalcSize(savename).x,
			                   headlineStyle.CalcSize(savename).y),savename,headlineStyle);
			GUIContent timestamp = new GUIContent(save.GetDate()+" - "+save.latestQuest);
			GUI.Label(new Rect(xpos + offsetSaveName, ypos + ytoffset + offsetYSaveTime, textStyle.CalcSize(timestamp).x,
			                   textStyle.CalcSize(timestamp).y), timestamp, textStyle);
			if(GUI.Button(new Rect(xpos,ypos+ytoffset - offsetSaveName,width-25,highlight.height),string.Empty,buttonInvisibleStyle))
			{
				// A second click on the selected row within 0.3 seconds counts as a double click.
				// A first click at 5.0 and a second at 5.2 loads; a second click at 5.4 falls to
				// the else branch and only restarts the timer.
				if(selectedSave.Equals(save) && Time.time - lastClick < 0.3)
				{
					// On the title screen the load runs without asking. In any other scene a
					// confirmation dialog is shown first, and it calls Load with the answer.
					if(Application.loadedLevelName == "TitleScreen")
					{
						if(SaveAndLoadManager.Instance.TryLoadGame(selectedSave.filename))
						{
							saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
						}
					}
					else
					{
						awaitingConfirmation = true;
						GameObject confirmgui = (GameObject)Instantiate(confirmGUI);
						ConfirmDelegate con = new ConfirmDelegate(Load);
						confirmgui.GetComponent<ConfirmGUI>().AssignVariables(LanguageHandler.Instance.ShowTranslation("Unsaved progress will be lost!", LanguagesSupported.en),
                            LanguageHandler.Instance.ShowTranslation("Load", LanguagesSupported.en),LanguageHandler.Instance.ShowTranslation("Cancel", LanguagesSupported.en),con);
					}
				}
				else
				{
					selectedSave = save;
					lastClick = Time.time;
				}
			}
			// next
			ytoffset += highlight.height;
		}
		
		GUI.EndScrollView(); // End ScrollView
		// bottom of scroll window
		GUI.DrawTexture(new Rect(xpos, ypos + height - bottomInfoBar, 8, 8), botLineLeft);
		this.TileTexture(botLineMiddle, new Rect(0, 0, 8, 8), new Rect(xpos + 8, ypos + height - bottomInfoBar, width - 8 - 8, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos + width - 8, ypos + height - bottomInfoBar, 8, 8), botLineRight);
		
		// go back
		if(GUI.Button(new Rect(xpos,ypos + height - bottomInfoBar/2 - buttonStyle.fixedHeight/2,buttonStyle.fixedWidth,buttonStyle.fixedHeight),_languageHandler.ShowTranslation("Back", LanguagesSupported.en),buttonStyle))
		{
            // Button Sound
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }
			
			// Back returns to the title menu when the TitleScreen scene is loaded and to the
			// in-game menu otherwise.
			if(Application.loadedLevelName == "TitleScreen")
			{ // title menu
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.TitleMenu, 0, false);
			}
			else
			{ // main level
				GamePlay.instance.SwitchGUIState(GamePlay.MenuState.GameMenu, 0, false); 
			}
		}
		
		// The buttons are vertically centred in the bottom strip at ypos + height -
		// bottomInfoBar/2, which is ypos + 614 for the 640-high window and a 52-pixel strip. Back
		// is left-aligned, Delete centred and Load right-aligned.
		if(GUI.Button(new Rect(xpos + width - buttonStyle.fixedWidth,ypos + height - bottomInfoBar/2 - buttonStyle.fixedHeight/2,buttonStyle.fixedWidth,buttonStyle.fixedHeight),_languageHandler.ShowTranslation("Load", LanguagesSupported.en),buttonStyle))
		{
            // Button Sound
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }
			
			if(Application.loadedLevelName == "TitleScreen")
			{
				if(SaveAndLoadManager.Instance.TryLoadGame(selectedSave.filename))
				{
					saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
				}
			}
			else
			{
				awaitingConfirmation = true;
				GameObject confirmgui = (GameObject)Instantiate(confirmGUI);
				ConfirmDelegate con = new ConfirmDelegate(Load);
				confirmgui.GetComponent<ConfirmGUI>().AssignVariables(_languageHandler.ShowTranslation("Unsaved progress will be lost", LanguagesSupported.en),
                    _languageHandler.ShowTranslation("Load", LanguagesSupported.en), _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en), con);
			}
		}
		
        // Delete
		if (GUI.Button(new Rect(xpos + width/2 - buttonStyle.fixedWidth/2, ypos + height - bottomInfoBar/2 - buttonStyle.fixedHeight/2, 
			buttonStyle.fixedWidth, buttonStyle.fixedHeight), _languageHandler.ShowTranslation("Delete", LanguagesSupported.en), buttonStyle))
		{ // Button Sound
            if (GameObject.FindGameObjectWithTag("HUD").audio != null)
            {
                GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
            }
			// Deletion always goes through the dialog, whose message appends the selected file
			// name and a question mark to the translated prefix.
			awaitingConfirmation = true;
			GameObject confirmgui = (GameObject)Instantiate(confirmGUI);
			ConfirmDelegate con = new ConfirmDelegate(Delete);
			confirmgui.GetComponent<ConfirmGUI>().AssignVariables(LanguageHandler.Instance.ShowTranslation("Delete save ", LanguagesSupported.en)+selectedSave.filename+"?",
			                                                      LanguageHandler.Instance.ShowTranslation("Delete", LanguagesSupported.en),LanguageHandler.Instance.ShowTranslation("Cancel", LanguagesSupported.en),con);
		}
	}
	
	/// <summary>
	/// Callback for the load dialog. The flag is cleared on either answer, and the list is reloaded
	/// only when TryLoadGame reports success.
	/// </summary>
	public void Load(bool confirmed)
	{
		awaitingConfirmation = false;
		if(confirmed)
		{
			if(SaveAndLoadManager.Instance.TryLoadGame(selectedSave.filename))
			{
				saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
			}
		}
	}
	
	/// <summary>
	/// Callback for the delete dialog; after a confirmed delete the list is reloaded whatever
	/// TryDeleteGame returned.
	/// </summary>
	public void Delete(bool confirmed)
	{
		awaitingConfirmation = false;
		if(confirmed)
		{
			SaveAndLoadManager.Instance.TryDeleteGame(selectedSave.filename);
			saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
		}
	}
	
	/// <summary>
	/// Fills the window rect with the background, then places the four corners and four stretched
	/// edges just outside it, texturesize pixels thick. The drawn frame is therefore width + 2 *
	/// texturesize wide. Returns the size reduced by texturesize.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height)
	{
		GUI.DrawTexture(new Rect(xpos,ypos,width,height),background);
		
		GUI.DrawTexture(new Rect(xpos - texturesize,ypos - texturesize, texturesize, texturesize), topleftcorner);
		
		GUI.DrawTexture(new Rect(xpos - texturesize,ypos + height, texturesize, texturesize), botleftcorner);
		
		GUI.DrawTexture(new Rect(xpos + width, ypos - texturesize, texturesize, texturesize),toprightcorner);
		
		GUI.DrawTexture(new Rect(xpos + width,ypos + height, texturesize, texturesize), botrightcorner);
		
		
		TileTexture(hortileableTop,new Rect(0,0,1,texturesize), new Rect(xpos, ypos - texturesize, width, texturesize),ScaleMode.StretchToFill);
		TileTexture(vertileableLeft,new Rect(0,0,texturesize,1), new Rect(xpos - texturesize, ypos, texturesize, height),ScaleMode.StretchToFill);
		TileTexture(hortileableBottom,new Rect(0,0,1,texturesize), new Rect(xpos, ypos + height, width, texturesize),ScaleMode.StretchToFill);
		TileTexture(vertileableRight,new Rect(0,0,texturesize,1), new Rect(xpos + width, ypos, texturesize, height),ScaleMode.StretchToFill);
		return new Vector2(width - texturesize, height - texturesize);
	}
	
	/// <summary>
	/// Draws the texture once over areaToFill with the given scale mode; with StretchToFill an edge
	/// strip is stretched across the whole span.
	/// </summary>
	private void TileTexture(Texture texture,Rect tile, Rect areaToFill,ScaleMode scaleMode)
	{
		GUI.DrawTexture(areaToFill,texture,scaleMode);
	}
	
	/// <summary>
	/// Apart from the reloads after a load or delete, this is the only place that fills saves. It
	/// must run before the first OnGUI, because OnGUI reads saves.Count without a null check.
	/// </summary>
	public void RefreshSaves()
	{
		saves = SaveAndLoadManager.Instance.GetListOfSaveGames();
	}
}
