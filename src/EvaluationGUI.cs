/*
 * Draws the end-of-combat results screen with Unity's immediate-mode GUI: a framed background, one
 * portrait per party member with equipment-loss and injury or death status, decorative trim lines,
 * a Victory, Flawless Victory or Defeat title and a Continue button. Awake caches the character
 * list and text styles, and Start looks up the camera, the tooltip system and the optional
 * SceneTransitionManager. The first OnGUI call only loads the language and returns. Every later
 * call rebuilds the whole layout from the screen size and the texture sizes. A tooltip string is
 * cleared each pass, set on hover and drawn last, and the Continue button reports the combat
 * result to the SceneTransitionManager.
 */
using UnityEngine;
using System.Collections.Generic;

public class EvaluationGUI : MonoBehaviour {
	/// <summary>
	/// Same list object as BattleHUD.Instance.PClist. Its index i is also used for
	/// equipmentLostList and followerchars, so those lists must follow the same order and be at
	/// least as long.
	/// </summary>
	protected List<PCInfo> pclist;
	public Texture background;
	public Texture frameTop;
	public Texture frameBottom;
	public Texture frameLeft;
	public Texture frameRight;
	public Texture frameTopLeft;
	public Texture frameTopRight;
	public Texture frameBottomLeft;
	public Texture frameBottomRight;
	public Texture trimBottomLeft;
	public Texture trimBottomMiddle;
	public Texture trimBottomRight;
	public Texture trimTopLeft;
	public Texture trimTopMiddle;
	public Texture trimTopRight;
	public Texture iconEquipment;
	public Texture iconBackground;
	
	/// <summary>
	/// Padding between the portrait row and the background edge. It is counted twice in both the
	/// width and the height, and half of it separates the bottom trim from the button.
	/// </summary>
	public int backgroundMargins = 32;
	public int portraitXSpacing = 15;
	public int trimlineYSpacing = 10;
	public int iconEquipmentOffset = 2;
	
	/// <summary>
	/// Cleared at the start of each OnGUI pass, set while the mouse is over an equipment-loss
	/// strip, and drawn at the end of the pass if non-empty.
	/// </summary>
	protected string tooltiptext = string.Empty;
	
	protected GUIStyle titleStyle;
	protected GUIStyle headlineStyle;
	protected GUIStyle textStyle;
	protected GUIStyle numberStyle;
	
	protected GUIStyle portraitFrame;
	protected CameraBattle camera;
	protected AudioClip soundButtonClick;
	
	protected Tooltips tooltipsbase;
	protected TooltipSystem tooltipsystem;
	
	private SceneTransitionManager sceneTransitionManager;
	
	/// <summary>
	/// IsMouseOver has parameters with these same names, which hide these fields inside that
	/// method.
	/// </summary>
	protected int mouseOffsetX;
	protected int mouseOffsetY;
  /// <summary>
  /// Stays null until the first OnGUI pass finds it on the object tagged OptionsMenu.
  /// </summary>
  protected LanguageHandler _languageHandler;

	void Awake() {
		// Awake depends on BattleHUD.Instance already existing, because it copies the list
		// reference from it.
		pclist = BattleHUD.Instance.PClist;
		
		titleStyle = GUIStyleLibrary.Instance.headline36SerifStyle;
		headlineStyle = GUIStyleLibrary.Instance.headline18Style;
		numberStyle = GUIStyleLibrary.Instance.headline24SerifStyle;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		portraitFrame = GUIStyleLibrary.Instance.portraitButtonSmallStyle;
	}

	void Start () {
		// Needs an object tagged MainCamera that carries a CameraBattle component.
		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraBattle>();
		
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		
		tooltipsbase = new Tooltips();
		// The TooltipSystem object must exist, otherwise GetComponent is called on null and Start
		// throws.
		tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
			
		// Without this manager, dead followers, equipment loss and injuries are not drawn, and
		// only portraits and names appear.
		if (GameObject.Find("SceneTransitionManager") != null) {
			sceneTransitionManager = GameObject.Find("SceneTransitionManager").GetComponent<SceneTransitionManager>();
		}
	}
	
	protected void OnGUI() {
    // The first pass only loads the translations and draws nothing. From the next frame on, every
    // ShowTranslation call below can rely on the handler.
    if (_languageHandler == null) {
      _languageHandler = GameObject.FindGameObjectWithTag("OptionsMenu").GetComponent<LanguageHandler>();
      _languageHandler.LoadLanguage();
      return;
    }

		// Scripts with a higher GUI.depth are drawn behind those with a lower one.
		GUI.depth = 10;
		
		tooltiptext = string.Empty;
		
		GUIStyle buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		int tempX;
		
		// All layout math uses the first character's large icon size, so pclist must be non-empty
		// and every portrait is assumed to be this size.
		int pictureWidth = pclist[0].charactericonLarge.width;
		int pictureHeight = pclist[0].charactericonLarge.height;
		
		// In case there is only one character, use a template for 2 characters to position 
		// the portrait in the middle of the screen
		int listCount = Mathf.Max(pclist.Count, 2);
		
		// Add up widths of all portraits as well as spacing in between
		int tempXOne = Screen.width/2
									- (listCount * pictureWidth 
									 + (listCount - 1) * portraitXSpacing)/2;
		// Position portraits so that they end at 60% of the screen height
		int tempYOne = (int)(Screen.height*.6) - pictureHeight;
		// In addition to the drawing position shift of the first element, remember start point
		// as background will be drawn for all portraits
		int tempXBack = tempXOne;
		
		// Get total size of virtual drawn image, eg. background
		Vector2 imageSize = new Vector2();
		// Example: two portraits 128 wide with spacing 15 and margin 32 give 2*128 + 15 + 64 =
		// 335.
		imageSize.x = (listCount * pictureWidth 
								 + (listCount - 1) * portraitXSpacing
								 + backgroundMargins * 2);
		// The height adds the title line, the portrait, three headline lines (name, injury, injury
		// subject), the button, four trim spacings, two trim lines and the margins. The
		// placeholder text is measured only for its line height.
		imageSize.y = titleStyle.CalcSize(new GUIContent("Placeholder text")).y
								+ pictureHeight
								+ (int)headlineStyle.CalcSize(new GUIContent("Placeholder text")).y * 3
								+ buttonStyle.fixedHeight
								+ trimlineYSpacing * 4
								+ trimTopLeft.height * 2
								+ backgroundMargins * 2;
		// Resize background virtually to fit its width and height with frames 
		float restWidth = imageSize.x % 32;
		// This rounds up to the next multiple of 32 so the frame tiles fit, for example 335 % 32 =
		// 15, and adding 17 gives 352. A size that is already a multiple of 32 still grows by a
		// full 32.
		float restHeight = imageSize.y % 32;
		imageSize.x += 32 - restWidth;
		imageSize.y += 32 - restHeight;
		
    // The left edge sits one margin before the first portrait slot. The top sits above the
    // portraits by a trim spacing, a trim height, a title height and a margin.
    Rect imageArea = new Rect(tempXBack - backgroundMargins,
                              tempYOne 
                                - trimlineYSpacing 
                                - trimTopLeft.height
                                - titleStyle.CalcSize(new GUIContent("Placeholder text")).y
                                - backgroundMargins,
                              imageSize.x,
                              imageSize.y);
    
		GUI.DrawTexture(imageArea, background, ScaleMode.StretchToFill);
		
		// Tiles start 16 px inside the background and overlap its edge. With 32-px tiles and a
		// width of 352, the condition (i+1)*32 < 352 draws tiles 0 to 9, ending 16 px short of the
		// right edge, where the corner piece takes over.
		for (int i = 0; (i+1) * frameTop.width < imageArea.width; i++) {
			GUI.DrawTexture(new Rect(imageArea.xMin + (i * frameTop.width)
			                         + 16,
			                         imageArea.yMin - frameTop.height
			                         + 16,
			                         frameTop.width,
			                         frameTop.height),
			                frameTop);
		}
		
		for (int i = 0; (i+1) * frameBottom.width < imageArea.width; i++) {
			GUI.DrawTexture(new Rect(imageArea.xMin + (i * frameBottom.width)
			                         + 16,
			                         imageArea.yMax
			                         - 16,
			                         frameBottom.width,
			                         frameBottom.height),
			                frameBottom);
		}
		
		// Left tiles are shifted so that their right side ends 16 px inside the background. Right
		// tiles start 16 px before xMax.
		for (int i = 0; (i+1) * frameLeft.height < imageArea.height; i++) {
			GUI.DrawTexture(new Rect(imageArea.xMin - frameLeft.width
			                         + 16,
			                         imageArea.yMin + (i * frameLeft.height)
			                         + 16,
			                         frameLeft.width,
			                         frameLeft.height),
			                frameLeft);
		}
		
		for (int i = 0; (i+1) * frameRight.height < imageArea.height; i++) {
			GUI.DrawTexture(new Rect(imageArea.xMax
			                         - 16,
			                         imageArea.yMin + (i * frameRight.height)
			                         + 16,
			                         frameRight.width,
			                         frameRight.height),
			                frameRight);
		}
		
		// Corners are drawn after the edges so they cover the ends of the edge tile runs.
		GUI.DrawTexture(new Rect(imageArea.xMin - frameTopLeft.width + 16,
		                         imageArea.yMin - frameTopLeft.height + 16,
		                         frameTopLeft.width,
		                         frameTopLeft.height),
		                frameTopLeft);
		
		GUI.DrawTexture(new Rect(imageArea.xMax - 16,
		                         imageArea.yMin - frameTopRight.height + 16,
		                         frameTopRight.width,
		                         frameTopRight.height),
		                frameTopRight);
		
		GUI.DrawTexture(new Rect(imageArea.xMin - frameBottomLeft.width + 16,
		                         imageArea.yMax - 16,
		                         frameBottomLeft.width,
		                         frameBottomLeft.height),
		                frameBottomLeft);
		
		GUI.DrawTexture(new Rect(imageArea.xMax - 16,
		                         imageArea.yMax - 16,
		                         frameBottomRight.width,
		                         frameBottomRight.height),
		                frameBottomRight);
		
		// Cycling through the whole list of pclist
		for (int i = 0; i < pclist.Count; i++) {
			// A single portrait is centered within the background
			if (pclist.Count == 1) {
				// listCount forces a two-slot layout, so a lone portrait would sit left of centre.
				// It is moved to the centre of the background instead.
				tempXOne = (int)(imageArea.center.x - (pictureWidth / 2));
			}
			bool isFollowerDead = false;
			// A character counts as dead when any entry in deadFollowers has a full name equal to
			// charactername. The search stops at the first match.
			if (sceneTransitionManager != null)
			foreach(Follower follower in sceneTransitionManager.deadFollowers) {
				if (follower.GetFullName() == pclist[i].charactername) {
					isFollowerDead = true;
					break;
				}
			}
			
			Rect portraitFrameArea = new Rect(tempXOne, tempYOne, pclist[i].charactericonLarge.width, pclist[i].charactericonLarge.height);
			
			if (isFollowerDead) { //pclist[i].charactername isn't in the party anymore
				GUI.DrawTexture(portraitFrameArea, pclist[i].charactericonLargeGreyed);
			} else {
				GUI.DrawTexture(portraitFrameArea, pclist[i].charactericonLarge);
			}
			
			// When equipment was lost, an overlay covers the whole portrait. The equipment icon is
			// placed in its bottom-left corner, inset by iconEquipmentOffset.
			if (sceneTransitionManager != null && sceneTransitionManager.equipmentLostList[i].equipmentLost > 0) {
				GUI.DrawTexture(portraitFrameArea, iconBackground);
				
				Rect iconEquipmentArea = new Rect(portraitFrameArea.x + iconEquipmentOffset,
				                                  portraitFrameArea.yMax - iconEquipment.height - iconEquipmentOffset,
				                                  iconEquipment.width,
				                                  iconEquipment.height);
				
				GUI.DrawTexture(iconEquipmentArea, iconEquipment);
				
				// A char plus a string concatenates, so a loss of 3 shows as "-3".
				GUIContent equipmentLostContent = new GUIContent('-' + sceneTransitionManager.equipmentLostList[i].equipmentLost.ToString());
				Rect equipmentLostArea = new Rect(iconEquipmentArea.xMax + iconEquipmentOffset,
				                                  iconEquipmentArea.center.y - numberStyle.CalcSize(equipmentLostContent).y / 2,
				                                  numberStyle.CalcSize(equipmentLostContent).x,
				                                  numberStyle.CalcSize(equipmentLostContent).y);
				
				// The count is drawn with a 1-px black outline so it stays readable over the
				// portrait.
				DrawOutline(equipmentLostArea, equipmentLostContent, numberStyle, Color.black, 1);
				
				// The hover zone spans the full portrait width at the icon's height.
				// Event.current.mousePosition is already in GUI coordinates with the origin at the
				// top-left.
				if (new Rect(portraitFrameArea.xMin, iconEquipmentArea.yMin, portraitFrameArea.width, iconEquipmentArea.height).Contains(Event.current.mousePosition)) {
          tooltiptext = _languageHandler.ShowTranslation("evaluationGUIEquipmentLost", LanguagesSupported.en, false);
				}
			}
			
			// The frame is drawn last so it lies over the portrait and any equipment overlay.
			GUI.DrawTexture(portraitFrameArea, portraitFrame.normal.background);
			
			// A multi-word name shows only its second word, for example "A B C" shows "B". A
			// single word is shown as it is.
			string[] characterName = pclist[i].charactername.Split(' ');
			GUIContent characterNameContent;
			if (characterName.Length > 1) {
				characterNameContent = new GUIContent(characterName[1]);
			} else {
				characterNameContent = new GUIContent(characterName[0]);
			}
			
			GUI.Label(new Rect(tempXOne, 
			                   tempYOne + pictureHeight
			                   + trimlineYSpacing,
			                   headlineStyle.CalcSize(characterNameContent).x,
			                   headlineStyle.CalcSize(characterNameContent).y),
			          characterNameContent,
			          headlineStyle);
			
			if (isFollowerDead) {
				// GUI.color is saved and restored around each coloured label so the tint does not
				// carry over to later elements.
				Color tempColor = GUI.color;
				GUI.color = GUIStyleLibrary.Instance.TextColorRed;
				GUIContent injuryContent = new GUIContent(_languageHandler.ShowTranslation("Deceased", LanguagesSupported.en, false));
				GUI.Label(new Rect(tempXOne, 
				                   tempYOne + pictureHeight
				                       + trimlineYSpacing
				                       + headlineStyle.CalcSize(characterNameContent).y,
				                   textStyle.CalcSize(injuryContent).x,
				                   textStyle.CalcSize(injuryContent).y),
				          injuryContent,
				          textStyle);
				GUI.color = tempColor;
			} else if (sceneTransitionManager != null) {
				// followerchars is indexed by the same i as pclist.
				string injury = sceneTransitionManager.followerchars[i].InjuryDesc();
				// Joining these two-word injury names keeps them as one token. After Split(' '),
				// token 0 is the translation key for the injury and the following tokens are the
				// subject.
				injury = injury.Replace("bone fracture", "bonefracture");
				injury = injury.Replace("ballistic trauma", "ballistictrauma");
				
				// Only the exact string "Healthy" gives the green "No Injury" label. Any other
				// text is parsed as an injury.
				if (injury == "Healthy") {
					Color tempColor = GUI.color;
					GUI.color = GUIStyleLibrary.Instance.TextColorGreen;
          GUIContent injuryContent = new GUIContent(_languageHandler.ShowTranslation("No Injury", LanguagesSupported.en, false));
					GUI.Label(new Rect(tempXOne, 
					                   tempYOne + pictureHeight
					                       + trimlineYSpacing
                                 + headlineStyle.CalcSize(characterNameContent).y,
					                   textStyle.CalcSize(injuryContent).x,
					                   textStyle.CalcSize(injuryContent).y),
					          injuryContent,
					          textStyle);
					GUI.color = tempColor;
				} else {
					Color tempColor = GUI.color;
					GUI.color = GUIStyleLibrary.Instance.TextColorRed;					
					string[] injuryContentSplittet = injury.Split(' ');
					string tempSpecial = string.Empty;
					// When the second token contains "trauma", "Masc" is appended to the key for
					// the first token, so a different translation entry is looked up.
					if (injuryContentSplittet.Length > 1 && injuryContentSplittet[1].Contains("trauma"))
					  tempSpecial = "Masc";
          GUIContent injuryContent = new GUIContent(_languageHandler.ShowTranslation(injuryContentSplittet[0] + tempSpecial, LanguagesSupported.en, false));
          // With three or more tokens, tokens 1 and 2 are translated separately and joined with a
          // space. Otherwise only token 1 is used, so this branch needs at least two tokens.
          GUIContent injurySubject = new GUIContent(injuryContentSplittet.Length > 2
                                                      ? _languageHandler.ShowTranslation(injuryContentSplittet[1], LanguagesSupported.en, false)
                                                          + " "
                                                          + _languageHandler.ShowTranslation(injuryContentSplittet[2], LanguagesSupported.en, false)
                                                      : _languageHandler.ShowTranslation(injuryContentSplittet[1], LanguagesSupported.en, false));
					GUI.Label(new Rect(tempXOne, 
					                   tempYOne + pictureHeight
					                       + trimlineYSpacing
					                       + headlineStyle.CalcSize(characterNameContent).y,
					                   textStyle.CalcSize(injuryContent).x, 
					                   textStyle.CalcSize(injuryContent).y), 
					          injuryContent, 
					          textStyle);
					// The subject line is placed directly under the injury line, offset by the
					// injury label's height.
					GUI.Label(new Rect(tempXOne, 
					                   tempYOne + pictureHeight
                                 + trimlineYSpacing
					                       + headlineStyle.CalcSize(characterNameContent).y
					                       + textStyle.CalcSize(injuryContent).y,
					                   textStyle.CalcSize(injurySubject).x, 
					                   textStyle.CalcSize(injurySubject).y), 
					          injurySubject, 
					          textStyle);
					GUI.color = tempColor;
				}
			}
			
			// This moves to the next portrait slot. After the loop, tempXOne is one spacing past
			// the end of the last portrait.
			tempXOne += pictureWidth 
						   + portraitXSpacing;
		}
		
		// This is the portrait row width. For example, two 128-px portraits with spacing 15 give
		// 286 - 15 = 271.
		int trimlineWidth = tempXOne - portraitXSpacing - tempXBack;
		int tempXOneTrim = Screen.width / 2 - trimlineWidth / 2;
		// The top trim sits two spacings plus its own height above the portraits.
		int tempYOneTrim = tempYOne - trimlineYSpacing * 2 - trimTopLeft.height;
		GUI.DrawTexture(new Rect(tempXOneTrim, tempYOneTrim, trimTopLeft.width, trimTopLeft.height), trimTopLeft, ScaleMode.StretchToFill);
		tempXOneTrim += trimTopLeft.width;			
		
		// Middle tiles fill the space between the caps: the number of tiles that fit in the row
		// width, minus one.
		for (int i = 0; i < trimlineWidth / trimTopMiddle.width - 1; i++) {
			GUI.DrawTexture(new Rect(tempXOneTrim, tempYOneTrim, trimTopMiddle.width, trimTopMiddle.height), trimTopMiddle, ScaleMode.StretchToFill);
			
			tempXOneTrim += trimTopMiddle.width;
		}
		
		GUI.DrawTexture (new Rect(tempXOneTrim, tempYOneTrim, trimTopRight.width, trimTopRight.height), trimTopRight, ScaleMode.StretchToFill);

		GUIContent combatHeadlineCaption;

		// A flawless victory is checked only when the player won.
		if (CombatManager.Instance.PlayerWon) {
      if (CombatResultManager.Instance.WasFlawlessVictory())
			  combatHeadlineCaption = new GUIContent(_languageHandler.ShowTranslation("Flawless Victory", LanguagesSupported.en, false));
      else
        combatHeadlineCaption = new GUIContent(_languageHandler.ShowTranslation("Victory", LanguagesSupported.en, false));
		} else {
      combatHeadlineCaption = new GUIContent(_languageHandler.ShowTranslation("Defeat", LanguagesSupported.en, false));
		}

		// The title is centred horizontally, with its bottom edge on the top of the upper trim
		// line.
		Rect combatHeadlinePosition = new Rect(Screen.width / 2 - titleStyle.CalcSize(combatHeadlineCaption).x / 2,
		                                       tempYOneTrim - titleStyle.CalcSize(combatHeadlineCaption).y,
		                                       titleStyle.CalcSize(combatHeadlineCaption).x,
		                                       titleStyle.CalcSize(combatHeadlineCaption).y);

		GUI.Label(combatHeadlinePosition,
		          combatHeadlineCaption,
		          titleStyle);


		
		// Position trimline between portraitbox and button
		tempXOneTrim = Screen.width / 2 - trimlineWidth / 2;
		// The bottom trim sits below the portrait plus three headline line heights, matching the
		// rows reserved in the background height.
		tempYOneTrim = tempYOne + pictureHeight + (int)headlineStyle.CalcSize(new GUIContent("Placeholder text")).y * 3 + trimlineYSpacing;
		GUI.DrawTexture(new Rect(tempXOneTrim, tempYOneTrim, trimBottomLeft.width, trimBottomLeft.height), trimBottomLeft, ScaleMode.StretchToFill);
		tempXOneTrim += trimBottomLeft.width;			
		
		for (int i = 0; i < trimlineWidth / trimBottomMiddle.width - 1; i++) {
			GUI.DrawTexture(new Rect(tempXOneTrim, tempYOneTrim, trimBottomMiddle.width, trimBottomMiddle.height), trimBottomMiddle, ScaleMode.StretchToFill);
			
			tempXOneTrim += trimBottomMiddle.width;
		}
		
		GUI.DrawTexture (new Rect(tempXOneTrim, tempYOneTrim, trimBottomRight.width, trimBottomRight.height), trimBottomRight, ScaleMode.StretchToFill);
		// The button is sized and centred from its style's background texture.
		tempXOne = Screen.width / 2 - (buttonStyle.normal.background.width / 2);
		tempYOne = tempYOneTrim + trimlineYSpacing + backgroundMargins / 2;
		
    Rect buttonRect = new Rect(tempXOne,
                               tempYOne,
                               buttonStyle.normal.background.width,
                               buttonStyle.normal.background.height);

		// A click plays the click sound if the HUD has an AudioSource. It then finds the manager
		// by tag, not by name as in Start, and calls WonCombat or LostCombat to match the result.
		if (GUI.Button(buttonRect, _languageHandler.ShowTranslation("Continue", LanguagesSupported.en, false), buttonStyle)) {
			if (GameObject.FindGameObjectWithTag("HUD").audio != null)
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			
			GameObject sceneTransitionManagerObj = GameObject.FindGameObjectWithTag("SceneTransitionManager");
			if (sceneTransitionManagerObj != null) {
				SceneTransitionManager sceneTransitionManager = sceneTransitionManagerObj.GetComponent<SceneTransitionManager>();
				
				if (CombatManager.Instance.PlayerWon) {
					sceneTransitionManager.WonCombat();
				} else {
					sceneTransitionManager.LostCombat();
				}
			}
		}
		
		// The tooltip is drawn at the end of the pass so it appears above the elements this script
		// drew earlier.
		if (tooltiptext != string.Empty && tooltiptext != null) {
			tooltipsystem.DrawTooltip(tooltiptext);			
		}
	}
	
	/// <summary>
	/// Input.mousePosition has its origin at the bottom-left, so y is flipped into GUI space before
	/// the offsets are subtracted. For example, with a screen height of 1080, a mouse y of 1000
	/// becomes 80.
	/// </summary>
	public bool IsMouseOver (int mouseOffsetX, int mouseOffsetY, Rect tooltipPos)
	{
		bool isMouseOver = false;
		if(tooltipPos.Contains(new Vector2(Input.mousePosition.x - mouseOffsetX, Screen.height-Input.mousePosition.y - mouseOffsetY))){
			isMouseOver = true;
		}
		return isMouseOver;
	}
	
	/// <summary>
	/// The text is drawn four times in outColor, shifted by thickness left, right, up and down, and
	/// then once at the original position in the style's own colour. GUIStyle is a reference type,
	/// so the textColor change affects the shared style until it is restored below.
	/// </summary>
	private void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness)
	{
			// store our style color
			GUIStyle backupStyle = style;
			Color TextColor =  style.normal.textColor;
			// assign outline color
			style.normal.textColor = outColor;
			
			// draw outline labels around
			position.x -= thickness;
			GUI.Label(position, text, style);

			// Moving by twice the thickness jumps from the left copy to the right copy. The next
			// line returns to the centre before the vertical pair.
			position.x += thickness * 2;
			GUI.Label(position, text, style);
			position.x -= thickness;
	
			position.y -= thickness;
			GUI.Label(position, text, style);
			position.y += thickness * 2;
			GUI.Label(position, text, style);
			position.y -= thickness;
			
			// restore our style
			style.normal.textColor = TextColor;
			
			// draw our label ontop
			GUI.Label(position, text , style);
			
			// restore our style
			style = backupStyle;
	}
}
