/*
 * Draws the end-of-match results panel for a two-player combat on every GUI pass: a framed
 * background sized from the tree-piece icons and text styles, a winner title, a victory or defeat
 * image, and a Continue button. The combat mode decides the winner text and the image. Hotseat, a
 * networked match found through a tagged scene-transition object, and any other mode are each
 * handled differently. Continue leaves the network session and loads the title screen.
 */
using UnityEngine;

public class EvaluationGUIMulti : EvaluationGUI {
	public Texture imageVictory;
	public Texture imageDefeat;

	protected void OnGUI() {
		// The first pass only caches the handler from the object named OptionsMenu and draws
		// nothing, because every text lookup below needs it.
		if(_languageHandler == null) {
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
		} else {
			GUI.depth = 10;
			tooltiptext = string.Empty;
			GUIStyle buttonStyle = GUIStyleLibrary.Instance.buttonStyle;

			// All layout is sized from the first entry's large icon, so pclist must hold at least
			// one entry here.
			int treepiecewidth = pclist[0].charactericonLarge.width;
			int treepieceheight = pclist[0].charactericonLarge.height; 	// height is the same for all tree pieces
			int treespersideperplayer = 4;
		
			// Four icons with three gaps between them, e.g. 64-pixel icons and 10-pixel spacing
			// give 4*64+3*10 = 286.
			int treeplanewidth = treespersideperplayer*treepiecewidth+(treespersideperplayer-1)*portraitXSpacing;
		
			int x = Screen.width/2-treeplanewidth/2;
			// The icon row is placed so its bottom edge sits at 60% of the screen height.
			int y = (int)(Screen.height*0.6)-treepieceheight;
		
			int backgroundx = x;
		
			float backgroundwidth = treespersideperplayer*treepiecewidth+(treespersideperplayer-1)*portraitXSpacing+backgroundMargins*2;
			// Stacks a title line, the icon row, three headline lines, the button, four trimline
			// gaps, two trim heights and both margins; the sample text only supplies line heights.
			float backgroundheight = (titleStyle.CalcSize(new GUIContent("Placeholder text")).y+treepieceheight+(int)headlineStyle.CalcSize(new GUIContent("Placeholder text")).y*3+buttonStyle.fixedHeight+trimlineYSpacing*4+trimTopLeft.height*2+backgroundMargins*2);
		
			// round up width and height
			float restWidth = backgroundwidth%32.0f;
			// Adding 32 minus the remainder reaches the next multiple of 32, e.g. 300 has
			// remainder 12 and becomes 320, while an exact 320 gains a full 32 and becomes 352.
			float restHeight = backgroundheight%32.0f;
			backgroundwidth += (32.0f - restWidth);
			backgroundheight += (32.0f - restHeight);
		
			Rect backgroundrect = new Rect (backgroundx-backgroundMargins, y-trimlineYSpacing-trimTopLeft.height-titleStyle.CalcSize(new GUIContent("Placeholder text")).y-backgroundMargins,
			                                    backgroundwidth, backgroundheight);
		
			GUI.DrawTexture(backgroundrect, background, ScaleMode.StretchToFill);
		
			int amount;
		
			amount = 0;
			// Edge tiles repeat while one more tile still fits, each shifted 16 pixels to overlap
			// the background; a 320-wide panel with 64-wide tiles draws four, since 5*64 is not
			// below 320.
			while ((amount+1) * frameTop.width < backgroundrect.width) {
				GUI.DrawTexture(new Rect(backgroundrect.xMin+amount*frameTop.width+16.0f,backgroundrect.yMin-frameTop.height+16.0f, frameTop.width, frameTop.height), frameTop);
				amount++;
			}
			amount = 0;
			while ((amount+1) * frameBottom.width < backgroundrect.width) {
				GUI.DrawTexture(new Rect(backgroundrect.xMin+amount*frameBottom.width+16.0f,backgroundrect.yMax-16.0f, frameBottom.width, frameBottom.height), frameBottom);
				amount++;
			}
			amount = 0;
			while ((amount+1) * frameLeft.height < backgroundrect.height) {
				GUI.DrawTexture(new Rect(backgroundrect.xMin-frameLeft.width+16.0f,backgroundrect.yMin+amount*frameLeft.height+16.0f, frameLeft.width, frameLeft.height), frameLeft);
				amount++;
			}
			amount = 0;
			while ((amount+1) * frameRight.height < backgroundrect.height) {
				GUI.DrawTexture(new Rect(backgroundrect.xMax-16.0f,backgroundrect.yMin+amount*frameRight.height+16.0f, frameRight.width, frameRight.height), frameRight);
				amount++;
			}
		
			// Corners are drawn after the edges so they sit on top of the edge tile ends.
			GUI.DrawTexture(new Rect(backgroundrect.xMin-frameTopLeft.width+16.0f,backgroundrect.yMin-frameTopLeft.height+16.0f, frameTopLeft.width, frameTopLeft.height), frameTopLeft);
			GUI.DrawTexture(new Rect(backgroundrect.xMax-16.0f,backgroundrect.yMin-frameTopRight.height+16.0f, frameTopRight.width, frameTopRight.height), frameTopRight);
			GUI.DrawTexture(new Rect(backgroundrect.xMin-frameBottomLeft.width+16.0f,backgroundrect.yMax-16.0f, frameBottomLeft.width, frameBottomLeft.height), frameBottomLeft);
			GUI.DrawTexture(new Rect(backgroundrect.xMax-16.0f,backgroundrect.yMax-16.0f, frameBottomRight.width, frameBottomRight.height), frameBottomRight);
		
		
			// top trimline position
			int trimlinewidth = x-portraitXSpacing-backgroundx;
			int trimlinepositionx = Screen.width/2-trimlinewidth/2;
			// Two spacings and one trim height above the icon row; the title is anchored to this
			// height.
			int trimlinepositiony = y-trimlineYSpacing*2-trimTopLeft.height;
		
			trimlinepositionx += trimTopLeft.width;
			for(int i=0;i<trimlinewidth / trimTopMiddle.width-1;i++) {
				trimlinepositionx += trimTopMiddle.width;
			}
		
			GUIContent title;
			//Check to see if its LAN, play on the same computer or online.
			bool isVictory = false; //If the player won..
			// Hotseat shares one screen, so the victory image always shows and PlayerWon only
			// picks which player is named.
			if (CombatLoader.combatMode == CombatMode.Hotseat) {
				if (CombatManagerMulti.Instance.PlayerWon){
					title = new GUIContent(_languageHandler.ShowTranslation("Player one Wins!", LanguagesSupported.en, false));
					isVictory = true;
				} else {
					title = new GUIContent(_languageHandler.ShowTranslation("Player two Wins!", LanguagesSupported.en, false));
					isVictory = true;
				}
				
			} else if (GameObject.FindGameObjectWithTag("SceneTransitionManager") != null) {
				// Names the server when PlayerWon, else the client; the victory image shows only
				// when PlayerWon agrees with CombatLoaderMulti.isPlayer1Networking.
				if (CombatManagerMulti.Instance.PlayerWon){
					title = new GUIContent(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().nameServer + _languageHandler.ShowTranslation(" Wins!", LanguagesSupported.en, false));
					if (CombatLoaderMulti.isPlayer1Networking){
						isVictory = true;
					} else {	
						isVictory = false;
					}
				} else {
					title = new GUIContent(GameObject.FindGameObjectWithTag("SceneTransitionManager").GetComponent<SceneTransitionManagerMulti>().nameClient + _languageHandler.ShowTranslation(" Wins!", LanguagesSupported.en, false));
					if (CombatLoaderMulti.isPlayer1Networking){
						isVictory = false;
					} else {	
						isVictory = true;
					}
				}
			} else{
				// No branch here sets isVictory, so this mode always shows the defeat image.
				if (CombatManagerMulti.Instance.PlayerWon) {
					title = new GUIContent(_languageHandler.ShowTranslation("Player one Wins!", LanguagesSupported.en, false));
				} else {
					title = new GUIContent(_languageHandler.ShowTranslation("Player two Wins!", LanguagesSupported.en, false));
				}
			}
			
			//set the label(victory)
			Rect titleRect = new Rect(Screen.width/2-titleStyle.CalcSize(title).x/2f, trimlinepositiony-titleStyle.CalcSize(title).y, 
			                          titleStyle.CalcSize(title).x, titleStyle.CalcSize(title).y);
			// Centred horizontally, with its bottom edge on the top trimline height.
			GUI.Label(titleRect, title, titleStyle);
			
			//draw the victory image!
			Rect imagePosition = new Rect(Screen.width/2-225,titleRect.y + 80,480,160);
			// A 480 by 160 image placed 80 pixels below the title's top.
			if (isVictory){//win
				GUI.Label(imagePosition, new GUIContent(imageVictory));
			} else {//lose
				GUI.Label(imagePosition, new GUIContent(imageDefeat));
			}
		
			// bottom trimline position
			trimlinepositionx = Screen.width/2-trimlinewidth/2;
			// Sits below the icon row and three headline lines; the button is placed from this
			// height.
			trimlinepositiony = y+treepieceheight+(int)headlineStyle.CalcSize(new GUIContent("Placeholder text")).y*3+trimlineYSpacing;
		
			trimlinepositionx += trimBottomLeft.width;
			for(int i=0;i<trimlinewidth / trimBottomMiddle.width-1;i++) {
				trimlinepositionx += trimBottomMiddle.width;
			}
		
		
			// The button takes its normal background texture's size and is centred on the screen.
			Rect buttonrect = new Rect((int)Screen.width/2-buttonStyle.normal.background.width/2, trimlinepositiony+trimlineYSpacing+backgroundMargins/2, buttonStyle.normal.background.width, buttonStyle.normal.background.height);
			if(GUI.Button (buttonrect, _languageHandler.ShowTranslation("Continue", LanguagesSupported.en, false), buttonStyle)) {
				// A server removes its master-server listing before disconnecting; every side then
				// disconnects.
				if (Network.isServer)
				{
					MasterServer.UnregisterHost();
				}
				Network.Disconnect();
				// The click sound needs a HUD-tagged object to exist and plays only if it has an
				// audio source.
				if (GameObject.FindGameObjectWithTag("HUD").audio != null) {
					GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
				}
				// Uses the loading-video coroutine when that object exists, otherwise loads the
				// title screen directly.
				if (GameObject.FindGameObjectWithTag("LoadingVideo") != null) {
					StartCoroutine(GameObject.FindGameObjectWithTag("LoadingVideo").GetComponent<LoadingVideo>().LoadNewLevel("TitleScreen", false));
				} else {
					Application.LoadLevel("TitleScreen");
				}
			}
			// tooltiptext is cleared at the start of each pass, so a tooltip draws only when set
			// again during this pass.
			if(tooltiptext != string.Empty && tooltiptext != null) {
				tooltipsystem.DrawTooltip(tooltiptext);
			}
		}
	}
}
