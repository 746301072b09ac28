/*
 * Draws a centred tutorial window with Unity's immediate-mode GUI, showing the current slide of
 * the middle tutorial set held by a TutorialController on the same GameObject. Each OnGUI pass
 * first waits for the loading screen object to disappear and for the options menu object to exist,
 * and it syncs the language. It then draws the frame, the headline, the slide image, the arrows,
 * the disable checkbox and a close or continue button, and it routes clicks back to the
 * controller. Slide textures are loaded from Resources and cached by path, and
 * ClearCurrentMiddleSlideFromMemory unloads the cached one.
 */
using UnityEngine;

public class TutorialMiddleDrawer : MonoBehaviour {
	/*
	 * We are a single static window, allow us to hardcode some data
	 */
	public Texture	vertileableLeft;
	public Texture	hortileableTop;
	public Texture	vertileableRight;
	public Texture	hortileableBottom;
	public Texture	background;
	public Texture	topleftcorner;
	public Texture	botleftcorner;
	public Texture	toprightcorner;
	public Texture	botrightcorner;
	public Texture topLineLeft;
	public Texture topLineMiddle;
	public Texture topLineRight;
	public Texture botLineLeft;
	public Texture botLineMiddle;
	public Texture botLineRight;
	public Texture placeHolder;
	public Texture tutorialHeadline;
	public Texture tutorialBackground;
	
	private GUIStyle headline;
	private GUIStyle disableText;
	private GUIStyle button;
	private GUIStyle buttonGreyed;
	private GUIStyle leftButton;
	private GUIStyle rightButton;
	private GUIStyle checkboxOn;
	private GUIStyle checkboxOff;
	private GUIStyle tutorialStyle;
	private GUIStyle tutorialFadedStyle;
	private GUIStyle tutorialButtonUpStyle;
	private GUIStyle tutorialButtonDownStyle;
	private GUIStyle tutorialButtonLeftStyle;
	private GUIStyle tutorialButtonRightStyle;
	
	/// <summary>
	/// Thickness in pixels of the corner and edge pieces, which DrawTutorialWindowOutline places
	/// outside the window rectangle.
	/// </summary>
	public int		texturesize;
	
	/// <summary>
	/// These fields cache the loaded slide: cachedImageName is the full Resources path of the
	/// texture held in image.
	/// </summary>
	private Object imageObject;
	private string cachedImageName;
	private Texture image;
	// Use this for initialization
	void Start () {
		// Each library style is copied, so changes made here such as alignment stay local to this
		// drawer. OnGUI uses these fields, so Start must run first.
		headline = new GUIStyle(GUIStyleLibrary.Instance.headline24SerifStyle);
		headline.alignment = TextAnchor.UpperCenter;
		disableText = new GUIStyle(GUIStyleLibrary.Instance.headline18SerifStyle);
		disableText.alignment = TextAnchor.MiddleLeft;
		button = new GUIStyle(GUIStyleLibrary.Instance.buttonStyle);
		buttonGreyed = new GUIStyle(GUIStyleLibrary.Instance.buttonGreyedStyle);
		checkboxOn = new GUIStyle(GUIStyleLibrary.Instance.toggleOnStyle);
		checkboxOff = new GUIStyle(GUIStyleLibrary.Instance.toggleOffStyle);
		tutorialStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialStyle);
		tutorialFadedStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialFadedStyle);
		tutorialButtonUpStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonUpStyle);
		tutorialButtonDownStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonDownStyle);
		tutorialButtonLeftStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonLeftStyle);
		tutorialButtonRightStyle = new GUIStyle(GUIStyleLibrary.Instance.tutorialButtonRightStyle);;
		
		leftButton = new GUIStyle(GUIStyleLibrary.Instance.buttonArrowLeftStyle);
		rightButton = new GUIStyle(GUIStyleLibrary.Instance.buttonArrowRightStyle);
	}
	
	void Update () {
	
	}
	
	// Window Functions

	void OnGUI () {
		// Fetched on every GUI pass; a TutorialController must sit on the same GameObject.
		TutorialController tutorialController = GetComponent<TutorialController> ();
		
		// Latch: while the loading screen object exists nothing is drawn, and once it is gone the
		// flag stays set, so the check is skipped afterwards.
		if (!tutorialController.startDrawinggui) {
			bool isLoadingScreen = (GameObject.Find ("BlackBackgroundStarting") != null);
			
			if (isLoadingScreen) {
				return;
			}
			
			tutorialController.startDrawinggui = true;   // before this, we must see the loadin screen, no drawing of options menu!
			Debug.Log ("Waiting for BlackBackgroundStarting to be destroyed");
		}
		
		// A GameObject converts to false when Find returns null, so nothing is drawn until an
		// OptionsMenu object exists.
		bool isBootCampOn = GameObject.Find ("OptionsMenu");
		
		if (isBootCampOn == false) {
			return;
		}
		
		if (tutorialController.CurrentLanguage != OptionsMenu.Instance.CurrentLanguage) {
			tutorialController.SetToLanguage (OptionsMenu.Instance.CurrentLanguage);
		}
		
		// A disabled tutorial reports an empty used area to the controller and draws nothing.
		if (tutorialController.disabled) {
			tutorialController.UsedArea = new Rect (0.0f, 0.0f, 0.0f, 0.0f);
			return;
		}
		
		GUI.depth = 5;
		
		// Clearing the cached path makes the next valid slide reload its texture even if the image
		// name is unchanged.
		if (tutorialController.CurrentMiddleSet == null ||
		    tutorialController.CurrentMiddleSlide == null ||
		    tutorialController.CurrentMiddleSet.setID == TutorialSetID.Invalid) {
			cachedImageName = string.Empty;
			return;
		}
		
		// Fixed window size, centred on screen; for example, on a 1920x1080 screen it gives
		// winxpos 960-440=520 and winypos 540-339=201.
		int winwidth = 880;
		int winheight = 678;
		int winxpos = Screen.width / 2 - winwidth / 2;
		int winypos = Screen.height / 2 - winheight/ 2;
		
		Vector2 usedareaoutlineonly = DrawTutorialWindowOutline (Screen.width / 2 - winwidth / 2, Screen.height / 2 - winheight / 2, winwidth, winheight); // draw the actual window containing the outline and returns it total used size
		
		int usedheight = 0;
		// The height is measured on a fixed sample string at a very wide width, so it is one
		// line's height no matter what the actual headline says.
		int headlineheight = (int) ( headline.CalcHeight( new GUIContent("Combat Tutorial: Actions"), 5000.0f ) );
		GUI.Label (new Rect (winxpos, winypos, winwidth, headlineheight), new GUIContent(tutorialController.CurrentMiddleSlide.headline), headline);
		usedheight += headlineheight;
		
		usedheight = usedheight;
		
		// Horizontal divider under the headline, built from 8x8 end caps and a stretched middle.
		GUI.DrawTexture (new Rect (winxpos, winypos + usedheight, 8, 8), topLineLeft);
		TileTexture (topLineMiddle, new Rect (0, 0, 8, 8), new Rect (winxpos + 8, winypos + usedheight, winwidth - 8 - 8, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (winxpos + winwidth - 8, winypos + usedheight, 8, 8), topLineRight);
		usedheight += 8;
		
		// The texture is loaded only when the slide's path changes; otherwise the cached texture
		// is reused on every pass.
		if (cachedImageName != "UI/Tutorials/" + tutorialController.CurrentMiddleSlide.imageName) {
			cachedImageName = "UI/Tutorials/" + tutorialController.CurrentMiddleSlide.imageName;
			imageObject = Resources.Load ("UI/Tutorials/" + tutorialController.CurrentMiddleSlide.imageName, typeof(Texture));
			image = null;
			
			// If no texture exists at that path, the placeholder texture is shown instead.
			if (imageObject == null) {
				image = placeHolder;
			} else {
				image = (Texture)imageObject;
				imageObject = null;
			}
		}
		
		// The 800x600 image is centred horizontally, with (880-800)/2 = 40 px of margin on each
		// side.
		GUI.DrawTexture (new Rect (winxpos + (winwidth - 800) / 2, winypos + usedheight, 800, 600), image);
		
		// On the first slide the left arrow is drawn disabled. GUI.enabled must be set back to
		// true afterwards, or every later control would be disabled too.
		if (tutorialController.CurrentMiddleSet.GetSlideIndex(tutorialController.CurrentMiddleSlide) == 0) {
			GUI.enabled = false;
		}
			
		// The 32 px arrow is centred vertically on the image: 300 is half of 600, less 16, half
		// the button.
		if (GUI.Button (new Rect (winxpos, winypos + usedheight + 300 - 16, 32, 32), new GUIContent (string.Empty), leftButton)) {
			tutorialController.PreviousSlide();
		}
		
		GUI.enabled = true;
		
		if (tutorialController.CurrentMiddleSet.GetSlideIndex(tutorialController.CurrentMiddleSlide) ==  tutorialController.CurrentMiddleSet.slides.Count - 1) {
			GUI.enabled = false;
		}
		
		// The controller receives the same rectangle the right arrow button uses, so the two must
		// stay in step.
		tutorialController.RightArrowRect = new Rect(winxpos + winwidth - 24, winypos + usedheight + 300 - 16, 32, 32);
		
		if (GUI.Button (new Rect (winxpos + winwidth - 24, winypos + usedheight + 300 - 16, 32, 32), new GUIContent (string.Empty), rightButton)) {
			tutorialController.NextSlide();
		}
		
		GUI.enabled = true;
		
		usedheight += 600;
		
		GUI.DrawTexture (new Rect (winxpos, winypos + usedheight, 8, 8), botLineLeft);
		TileTexture (botLineMiddle, new Rect (0, 0, 8, 8), new Rect (winxpos + 8, winypos + usedheight, winwidth - 8 - 8, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (winxpos + winwidth - 8, winypos + usedheight, 8, 8), botLineRight);
		// 12 = the 8 px divider plus a 4 px gap above the checkbox row.
		usedheight += 12;
		
		// The checkbox is a button whose style switches between on and off; a click flips
		// checkboxTicked.
		if (tutorialController.checkboxTicked) {
			if (GUI.Button (new Rect (winxpos + 40, winypos + usedheight, 32, 32), new GUIContent (string.Empty), checkboxOn)) {
				tutorialController.checkboxTicked = false;
			}
		} else {
			if (GUI.Button (new Rect (winxpos + 40, winypos + usedheight, 32, 32), new GUIContent (string.Empty), checkboxOff)) {
				tutorialController.checkboxTicked = true;
			}
		}
		
		GUI.Label (new Rect (winxpos + 76, winypos + usedheight, 90, 32), new GUIContent (LanguageHandler.Instance.ShowTranslation ("Disable", LanguagesSupported.en, false)), disableText);
		
		// CLOSE replaces CONTINUE when the box is ticked or the last slide is showing.
		if (tutorialController.checkboxTicked || tutorialController.CurrentMiddleSet.GetSlideIndex(tutorialController.CurrentMiddleSlide) == tutorialController.CurrentMiddleSet.slides.Count - 1) {
			if (GUI.Button (new Rect (winxpos + winwidth - 40 - 96, winypos + usedheight, 96, 32), new GUIContent (LanguageHandler.Instance.ShowTranslation ("CLOSE", LanguagesSupported.en, false)), button)) {
				// Close and disable
				if (tutorialController.checkboxTicked) {
					OptionsMenu.Instance.disableTutorial = true;
					OptionsMenu.Instance.SaveINIConfigFile ();
					tutorialController.disabled = true;
				}
				tutorialController.ClearCurrentMiddle();
			}
		} else {
			if (GUI.Button (new Rect (winxpos + winwidth - 40 - 96, winypos + usedheight, 96, 32), new GUIContent (LanguageHandler.Instance.ShowTranslation ("CONTINUE", LanguagesSupported.en, false)), button)) {
				tutorialController.NextSlide();
			}
		}
	}
	
	/// <summary>
	/// Draws the background over the rectangle, then the corners and stretched edges just outside
	/// it, each texturesize thick.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height) {
		GUI.DrawTexture (new Rect (xpos, ypos, width, height), background);
		GUI.DrawTexture (new Rect (xpos - texturesize, ypos - texturesize, texturesize, texturesize), topleftcorner);
		GUI.DrawTexture (new Rect (xpos - texturesize, ypos + height, texturesize,texturesize), botleftcorner);
		GUI.DrawTexture (new Rect (xpos + width, ypos - texturesize, texturesize, texturesize), toprightcorner);
		GUI.DrawTexture (new Rect (xpos + width, ypos + height, texturesize, texturesize), botrightcorner);
		GUI.DrawTexture (new Rect (xpos, ypos - texturesize, width, texturesize), hortileableTop, ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (xpos - texturesize, ypos, texturesize, height), vertileableLeft, ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (xpos, ypos + height, width, texturesize), hortileableBottom, ScaleMode.StretchToFill);
		GUI.DrawTexture (new Rect (xpos + width, ypos, texturesize, height), vertileableRight, ScaleMode.StretchToFill);
		// The result is the given size less one border thickness; for example, 880x678 with
		// texturesize 16 gives (864, 662).
		return new Vector2(width - texturesize, height - texturesize);
	}
	
	/// <summary>
	/// Draws the whole texture into areaToFill using the given scale mode.
	/// </summary>
	private void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode) {
		GUI.DrawTexture (areaToFill, texture, scaleMode);
	}
	
	/// <summary>
	/// Releases the cached slide texture through Resources.UnloadAsset and clears the field.
	/// </summary>
	public void ClearCurrentMiddleSlideFromMemory() {
		if (image != null) {
			Texture temparoo = image;
			image = null;
			Resources.UnloadAsset (temparoo);
			temparoo = null;
		}
	}
}
