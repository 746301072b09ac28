/*
 * Draws a centered battle info panel for the HUD's selected character: a name title, its
 * displayable status effects in rows of three, the passive abilities it has with word-wrapped
 * descriptions, and a Close button that switches the game to the no-menu state. Start caches
 * styles, the full passive ability catalog and scene objects. OnGUI lazily resolves the HUD and
 * language handler, takes a sorted ability list and a status effect snapshot once per opening,
 * then lays everything out with heightFromTop as a running y cursor. The panel's total height is
 * measured at the end of each frame and used on the next frame to center and size the background
 * box. The other helpers check ability prerequisites and map follower type and rank to a promotion
 * ability's name or icon.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

public class FollowerInfoBattleGUI : MonoBehaviour
{
	
	/// <summary>
	/// Assigned to GUI.skin at the start of every drawn frame, so GUI calls after it that pass no
	/// explicit style use this skin.
	/// </summary>
	public GUISkin gskin;
	
	public Texture passiveAbilitySelector;
	public Texture passiveAbilityHover;
	/// <summary>
	/// Edge textures for the window outline; DrawTutorialWindowOutline stretches each one along one
	/// side of the box, just outside it.
	/// </summary>
	public Texture vertileableLeft;
	public Texture hortileableTop;
	public Texture vertileableRight;
	public Texture hortileableBottom;
	public Texture background;
	/// <summary>
	/// Corner textures, each drawn as a texturesize square just outside one corner of the box.
	/// </summary>
	public Texture topleftcorner;
	public Texture botleftcorner;
	public Texture toprightcorner;
	public Texture botrightcorner;
	/// <summary>
	/// Divider pieces: the left and right pieces are drawn as 8x8 squares at the panel edges and
	/// the middle piece is stretched across the remaining desiredx-16 pixels. topLineLeft's texture
	/// height also sets how far the cursor moves after the title divider.
	/// </summary>
	public Texture topLineLeft;
	public Texture topLineMiddle;
	public Texture topLineRight;
	public Texture botLineLeft;
	public Texture botLineMiddle;
	public Texture botLineRight;
	
	Vector2 scrollviewposition;
	
	private int bottomInfoBar=52;
	/// <summary>
	/// Side length in pixels of the outline corners and thickness of the outline edges.
	/// </summary>
	private int texturesize=16;
	/// <summary>
	/// Vertical gap added between status effect rows and between an ability title and its
	/// description.
	/// </summary>
	private int labelsOffsetY=10;
	private int margin5=5;
	private int margin8=8;
	
	private string tooltiptext=string.Empty;
	/// <summary>
	/// Fixed panel width in pixels; the panel is centered horizontally on it and status effects get
	/// desiredx/3 pixels per column.
	/// </summary>
	private int desiredx=480;
	#region skin

	private GUIStyle titleStyle;
	private GUIStyle textStyle;
	private GUIStyle buttonStyle;
	private GUIStyle buttonGreyedStyle;
	private GUIStyle buttonInvisibleStyle;
	private GUIStyle textbox;
	
	#endregion
	
	private Tooltips tooltipsbase;
	
	private BattleHUD battleHUD;
	private int promotionCost;
	
	// Each follower has a determined set of abilities (passive) it can obtain
	private AbilitiesPassive abilitiesPassive;
	/// <summary>
	/// Catalog of every passive ability, filled in Start; OnGUI copies and sorts it each time the
	/// panel opens, and the character's abilities are picked out of it by name.
	/// </summary>
	private List<AbilitiesPassive.AbilityPassive>listabilities;
		
	// Each Follower's rank that decides his place while assigning his order in the squad list
	private Dictionary<FollowerRank, int> rankOrder;
	
	/// <summary>
	/// Read by IsPrerequisiteTypeAccepted for its ranged accuracy check, so it must refer to the
	/// follower being checked before that call.
	/// </summary>
	private Follower followerSelected;
	
	
	private LanguageHandler _languageHandler;
	
	private DialogGUI dialogui;
	
	/// <summary>
	/// False until the sorted ability list and status effect snapshot are built for the current
	/// opening; OnGUI sets it back to false whenever the panel is hidden, so the next opening
	/// rebuilds both.
	/// </summary>
	private bool infoLoaded=false;
	
	private List<AbilitiesPassive.AbilityPassive> sortedPassiveList;
	/// <summary>
	/// Snapshot of the selected character's displayable effects taken when the panel opens; effects
	/// that change while it stays open appear only after it is reopened.
	/// </summary>
	private List<CombatStatusEffect> statusEffect;
	
	/// <summary>
	/// Has two roles: during OnGUI it is the absolute y cursor for layout, and between frames it
	/// holds the panel height measured on the last frame, which centers and sizes the background.
	/// </summary>
	private int heightFromTop;
	
	/// <summary>
	/// Passive ability names that are never listed in the panel, even when the character has them.
	/// </summary>
	private HashSet<string> abilitiesNotShowed;
	
	/// <summary>
	/// Runs once before the first OnGUI. It needs a GameObject named DialogGUI that has a DialogGUI
	/// component, and a parent transform, or the lookups below throw.
	/// </summary>
	void Start () {
			
		titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
		buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;
		textbox=GUIStyleLibrary.Instance.textboxStyle;
		
		listabilities=new List<AbilitiesPassive.AbilityPassive>();
		abilitiesPassive=new AbilitiesPassive();
		// The empty list from two lines above is replaced by the catalog returned here.
		listabilities=abilitiesPassive.ListAllAbilitiesPassive();
		
		tooltipsbase=new Tooltips();
		
		// If no HUD-tagged object exists, battleHUD stays null and OnGUI falls back to
		// BattleHUD.Instance.
		if(GameObject.FindGameObjectWithTag("HUD")!=null)
		{
			battleHUD=GameObject.FindGameObjectWithTag("HUD").GetComponent<BattleHUD>();
			Debug.Log("Setting BattleHUD, is now "+battleHUD);
		}
		else
			Debug.LogError("Trying to get BattleHUD but it is null");
		
		
		dialogui=GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

		Debug.Log(transform.parent.GetComponent<BattleHUDMulti>());
		
		statusEffect=new List<CombatStatusEffect>();
		
		// Matched by exact ability name in OnGUI, so these entries must spell names exactly as the
		// catalog does.
		abilitiesNotShowed = new HashSet<string>();
		abilitiesNotShowed.Add("Weapon: Blowgun");
		abilitiesNotShowed.Add("Weapon: Bow");
		abilitiesNotShowed.Add("Weapon: Dagger");
		abilitiesNotShowed.Add("Weapon: Pole-arm");
		abilitiesNotShowed.Add("Weapon: Macuahuitl");
		abilitiesNotShowed.Add("Weapon: Rifle");
		abilitiesNotShowed.Add("Weapon: Spear");
		abilitiesNotShowed.Add("Weapon: Sword");
		
	}
	/// <summary>
	/// Top-left corner of the panel for the current frame; NoPassivesText and the no-argument
	/// outline overload read these, so they are valid only after OnGUI sets them.
	/// </summary>
	int startx;
	int starty;
	/// <summary>
	/// Unity can call this several times per frame for different events; all layout is rebuilt from
	/// scratch on each call, and the early returns skip drawing on the call that resolves a missing
	/// reference.
	/// </summary>
	void OnGUI () {
		if(battleHUD == null) {
			Debug.Log("BattleHUD was null, setting it to be the instance");
			battleHUD = BattleHUD.Instance;
			Debug.Log("BattleHUD was set to "+battleHUD);
			return;
		}
		// Hides the panel when the HUD isn't showing info or has no usable selection; a selection
		// without character stats also forces the game out of its current menu state.
		if(!battleHUD.showInfo || battleHUD.SelectedPC == null || battleHUD.SelectedPC.GetCharacterStats() == null) {
			if(battleHUD.SelectedPC != null && battleHUD.SelectedPC.GetCharacterStats() == null) {
				// can't do info on something that has no characterstats or doesn't exist.
				GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
			}
			
			if(infoLoaded)
				infoLoaded=false;
			return;
		}
		
		// Runs once per opening; sorting a copy leaves the catalog untouched, and
		// PassiveAbilitiesComparer decides the display order.
		if(infoLoaded==false){
			
			sortedPassiveList=new List<AbilitiesPassive.AbilityPassive>(listabilities);
			PassiveAbilitiesComparer c=new PassiveAbilitiesComparer();
			sortedPassiveList.Sort(c);
			infoLoaded=true;
			
			statusEffect=battleHUD.SelectedPC.GetCharacterStats().GetDisplayableStatusEffects();
						
		}

		// The call that loads the language returns without drawing, so the panel appears one call
		// later; it needs an OptionsMenu object with a LanguageHandler.
		if(_languageHandler==null){
			
			_languageHandler=GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			_languageHandler.LoadLanguage();
			return;
		}
		
		GUI.depth = 1;
		GUI.skin = gskin;

		
		// Centers the panel: on a 1920x1080 screen with a previous height of 400, startx = 960-240
		// = 720 and starty = 540-200 = 340. On the first frame heightFromTop is 0, so the
		// background is drawn with zero height.
		startx = Screen.width/2-desiredx/2;
		starty = Screen.height/2-heightFromTop/2;
		
		// background box
		DrawTutorialWindowOutline(startx,starty, desiredx, heightFromTop);
		// From here heightFromTop is the absolute y cursor starting at the panel top; the
		// background above was already drawn with last frame's height.
		heightFromTop=starty;
		// draw title
		GUIContent contentText = new GUIContent(battleHUD.SelectedPC.GetCharacterStats().characterName);
		// The title is centered on the panel's middle by subtracting half of its measured width.
		GUI.Label (new Rect(startx+desiredx/2 - (titleStyle.CalcSize(contentText).x/2), heightFromTop, titleStyle.CalcSize(contentText).x, titleStyle.CalcSize(contentText).y), contentText, titleStyle);
		heightFromTop+=(int)titleStyle.CalcSize(contentText).y;
		

		GUI.DrawTexture(new Rect(startx, heightFromTop, 8f, 8f), topLineLeft);
		TileTexture(topLineMiddle, new Rect(0f, 0f, 8f, 8f), new Rect(startx+8, heightFromTop, desiredx-16, 8f), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(startx+desiredx-8, heightFromTop, 8f, 8f), topLineRight);
		
		// Moves past the divider by the divider texture's own pixel height plus a 10-pixel gap.
		heightFromTop+=topLineLeft.height;
		heightFromTop+=(2*margin5);

		 // draw status effects

				
		int numberElementsPerLine = 3;
		// Each status effect gets a 160-pixel column (480/3).
		int width =desiredx/numberElementsPerLine;
		int counter=0;
		
		if(statusEffect.Count==0){
			Color temp = GUI.color;
			GUI.color= Color.gray;
			string text = _languageHandler.ShowTranslation("NoStatusEffects",LanguagesSupported.en);
			Rect ret = new Rect(startx+margin8+width*counter,heightFromTop,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).x,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(text)).y);
			GUI.Label(ret,new GUIContent(text),GUIStyleLibrary.Instance.headline18Style);
			GUI.color= temp;
			
		}
		else{
			foreach(CombatStatusEffect stateffect in statusEffect){
				
				Texture texturestateffect = CombatTextureLibrary.Instance.GetStatusEffectTexture(stateffect.statusname);
				
				// Wraps after three icons: the fourth effect sees counter 3, moves the cursor down
				// by labelsOffsetY plus its own icon height and goes back to column 0, so four
				// effects sit at x offsets 5, 165 and 325, then 5 on the next row.
				if(counter%numberElementsPerLine==0&&counter!=0){
					heightFromTop+=labelsOffsetY+texturestateffect.height;
					counter=0;
				}
				
				Rect cRect = new Rect(startx+GUIStyleLibrary.Instance.margin5+width*counter,heightFromTop,texturestateffect.width,texturestateffect.height);
				GUI.DrawTexture(cRect,texturestateffect);
				
				string text = _languageHandler.ShowTranslation(stateffect.statusname,LanguagesSupported.en);
				
				// The label sits right of the icon and is vertically centered on the icon's
				// midpoint using the headline14 text height.
				GUI.Label(new Rect(cRect.xMax+GUIStyleLibrary.Instance.margin5,cRect.yMin+texturestateffect.height/2 - GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(text)).y/2,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(text)).x,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(text)).y),new GUIContent(text),GUIStyleLibrary.Instance.headline14Style);
				counter++;
			}
		}
		int Height=28;
		// After the last row only one headline14 line height plus 5 is added, not that row's icon
		// height.
		heightFromTop+=(int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("T")).y+margin5;
		
		//draw line after the status effect were drawen.
		GUI.DrawTexture(new Rect(startx, heightFromTop, 8f, 8f), topLineLeft);
		TileTexture(topLineMiddle, new Rect(0f, 0f, 8f, 8f), new Rect(startx+8, heightFromTop, desiredx-16, 8f), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(startx+desiredx-8, heightFromTop, 8f, 8f), topLineRight);
		
		
		//start writing the passive abilities

		heightFromTop+=margin5;
		
		// Left indent used for description wrapping: 5 + 8 = 13 pixels.
		int offset = margin5+margin8;
		if(sortedPassiveList != null) {
			// tempy is relative to heightFromTop and accumulates the height of every listed
			// ability; it is added to heightFromTop only after the loop.
			int tempy = margin5;
			int counterPassives=0;
			
			// The character's own count decides the empty case, separately from which catalog
			// entries match below.
			if(battleHUD.SelectedPC.GetCharacterStats().GetNumberPassiveAbilitiesBattleInfoGUI()==0){
				NoPassivesText();
			}else{
			foreach(var ability in sortedPassiveList) {
				
				// An ability is listed only when the character has it by name and it isn't one of
				// the hidden weapon entries.
				if(battleHUD.SelectedPC.GetCharacterStats().hasPassive(ability.name)&&!this.abilitiesNotShowed.Contains(ability.name)==true){
				
					
					// Wraps the translated description to 480-13-10-13 = 444 pixels, since
					// ParseTextPages uses finalX-initialX as the line width.
					string descparsedstring= ParseTextPages(_languageHandler.ShowTranslation("Desc"+ability.nameLanguageXML,LanguagesSupported.en),GUIStyleLibrary.Instance.headline14Style,offset,desiredx-offset-2*margin5,out Height);
					// Height is reset to 28, so each description gets a fixed 28-pixel band
					// whatever row count ParseTextPages reported.
					Height=28;
					
					
					tempy+=2*margin5;
					GUI.Label(new Rect(startx+margin8,tempy+2+heightFromTop,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(ability.nameLanguageXML,LanguagesSupported.en))).x,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(ability.nameLanguageXML,LanguagesSupported.en))).y),new GUIContent(_languageHandler.ShowTranslation(ability.nameLanguageXML,LanguagesSupported.en)) ,GUIStyleLibrary.Instance.headline18Style);
					// Moves past the title by one headline14 line height plus 10.
					tempy+=labelsOffsetY+(int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("T")).y;
					
					
					Height=28;
					GUI.Label(new Rect(startx+margin8,tempy+heightFromTop,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(descparsedstring)).x,Height),new GUIContent(descparsedstring),GUIStyleLibrary.Instance.headline14Style);
	
					tempy+=margin5+Height;
					//draw trim line if it is not the last item
					if(counterPassives<battleHUD.SelectedPC.GetCharacterStats().GetNumberPassiveAbilitiesBattleInfoGUI()-1){
						dialogui.DrawTrimLine(desiredx-2*margin8,tempy+heightFromTop,DialogGUI.TrimBarDirection.Down,startx+margin8);
					}
				
		
					counterPassives++;
				}
			}
		
			heightFromTop+=tempy;
			}
		}
		else {
			// A null sorted list shows the same placeholder as a character with no passives.
			NoPassivesText();

		}
		
		
		#region exit button
		
		
		// Uses the library's margin5 rather than this class's field.
		heightFromTop+=2*GUIStyleLibrary.Instance.margin5;
		GUI.DrawTexture(new Rect(startx, heightFromTop, 8f, 8f), botLineLeft);
		TileTexture(botLineMiddle, new Rect(0f, 0f, 8f, 8f), new Rect(startx+8, heightFromTop, desiredx-16, 8f), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(startx+desiredx-8, heightFromTop, 8f, 8f), botLineRight);
		
		
		
		heightFromTop+=5*margin5;
		
		// The Close button is right-aligned to the panel and centered vertically on the cursor by
		// shifting it up half its fixed height.
		Rect buttonexit = new Rect(startx+desiredx-buttonStyle.fixedWidth,heightFromTop-buttonStyle.fixedHeight/2,buttonStyle.fixedWidth,buttonStyle.fixedHeight);
		// Clicking only switches the game's GUI state to MenuState.None; whether the panel keeps
		// drawing depends on the HUD's showInfo flag checked above.
		if(GUI.Button(buttonexit,_languageHandler.ShowTranslation("Close",LanguagesSupported.en),buttonStyle)) {
			GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
		}
		heightFromTop+=5*margin5-(int)buttonStyle.fixedHeight/2;
		
		
		#endregion
		// Turns the absolute cursor back into the panel height, which the next frame uses to
		// center and size the background.
		heightFromTop-=starty;

	}
	
	
	/// <summary>
	/// Draws the gray placeholder at the current cursor and advances heightFromTop itself by 10
	/// plus one headline18 line height; it relies on startx and heightFromTop set by OnGUI and
	/// restores GUI.color afterwards.
	/// </summary>
	private void NoPassivesText(){
					Color temp = GUI.color;
					GUI.color= Color.gray;
				
					int tempY=0;
					
					tempY+=2*margin5;
					
					string tex = _languageHandler.ShowTranslation("No Passive Abilities",LanguagesSupported.en);
					GUI.Label(new Rect(startx+margin8,tempY+2+heightFromTop,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(tex)).x,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(tex)).y),new GUIContent(tex) ,GUIStyleLibrary.Instance.headline18Style);
					tempY+=(int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent("T")).y;
					
					heightFromTop+=tempY;
					GUI.color=temp;
						
}
	
	
	/// <summary>
	/// Accepts when the follower's rank order value is at least the ability's, e.g. follower 3
	/// against ability 2 passes while 2 against 3 fails; a rank missing from rankOrder makes the
	/// dictionary indexer throw.
	/// </summary>
	private bool IsPrerequisiteRankAccepted(FollowerRank follRank, FollowerRank abilityRank)
	{
		if(rankOrder[follRank] >= rankOrder[abilityRank])
			return true;
		return false;
	}
	
	/// <summary>
	/// Ability ethnicity None accepts anyone; Tribal and None accept each other; Spanish accepts
	/// only Spanish; any other value rejects.
	/// </summary>
	private bool IsPrerequisiteEthnicityAccepted(Ethnicity follEthnicity, Ethnicity abilityEthnicity)
	{
		if(abilityEthnicity==Ethnicity.None){
			return true;
		}
		else if(abilityEthnicity==Ethnicity.Tribal||abilityEthnicity==Ethnicity.None){
			if(follEthnicity==Ethnicity.Tribal||follEthnicity==Ethnicity.None)
				return true;
		}
		else if(abilityEthnicity==Ethnicity.Spanish){
			if(follEthnicity==Ethnicity.Spanish){
				return true;
			}
		}
		
		// Reached for a Tribal or Spanish requirement the follower doesn't meet, and for any other
		// ability ethnicity.
		return false;
		
	}
	
	/// <summary>
	/// Passes when the ability has no type requirement or matches the follower's type; a ranged
	/// ability also needs ranged accuracy above zero, read from followerSelected rather than from
	/// the follower whose type was passed.
	/// </summary>
	private bool IsPrerequisiteTypeAccepted(FollowerType follType, FollowerType abilityType,bool ranged){
		if(abilityType==FollowerType.None||abilityType==follType){
			if(ranged==true){
				
				if(followerSelected.RangedAccuracy>0){
					return true;
				}
			}
			else{
				return true;
			}
		}
		
		return false;
	}
	
	
	/// <summary>
	/// Greedy word wrap: splits on single spaces, and when the pending line plus a space and the
	/// next word would exceed finalX-initialX pixels, it ends the line with a newline and starts
	/// the word on a fresh one. Each word keeps a trailing space. Example: if 'a b ' fits but 'a b
	/// c' does not, 'a b c' becomes 'a b \nc ' with 2 rows.
	/// </summary>
	private string ParseTextPages(string text,GUIStyle font, int initialX, int finalX, out int height){
		// get first the number of pages we will need
		string newline = string.Empty;
		string stringtowrite=string.Empty;
		
		string[] parsedText = text.Split(' ');
		int numberRows=1;
		foreach(string str in parsedText){
			
			// A first word wider than the width still breaks the empty line, emitting a leading
			// newline and counting an extra row; an overlong word is never split.
			if(font.CalcSize(new GUIContent(newline+" "+str)).x>(finalX-initialX)){
				
				stringtowrite=stringtowrite+newline+'\n';
				numberRows++;
				newline=string.Empty;
			
			}
			newline=newline+str+' ';
		}
		
		// Height is rows times the style's measured line height, e.g. 3 rows of 17-pixel text give
		// 51.
		height=numberRows*(int)font.CalcSize(new GUIContent("Text")).y;
		return stringtowrite+newline;
	}
	
	
	#region Draw Window Outline
	
	/// <summary>
	/// Fills the rect with the background and frames it from outside: corners sit texturesize
	/// pixels beyond each corner and edges run outside each side, so the frame adds 16 pixels all
	/// round. The returned size is the rect shrunk by texturesize per dimension, e.g. 480x300 gives
	/// 464x284.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height) {
		
		GUI.DrawTexture(new Rect(xpos, ypos, width, height), background);
		
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos-texturesize, texturesize, texturesize), topleftcorner);
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos+height, texturesize, texturesize), botleftcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos-texturesize, texturesize, texturesize), toprightcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos+height, texturesize, texturesize), botrightcorner);
		
		TileTexture(hortileableTop, new Rect(0f, 0f, 1f, texturesize), new Rect(xpos, ypos-texturesize, width, texturesize), ScaleMode.StretchToFill);
		TileTexture(vertileableLeft, new Rect(0f, 0f, texturesize, 1f), new Rect(xpos-texturesize, ypos, texturesize, height), ScaleMode.StretchToFill);
		TileTexture(hortileableBottom, new Rect(0f, 0f, 1f, texturesize), new Rect(xpos, ypos+height, width, texturesize), ScaleMode.StretchToFill);
		TileTexture(vertileableRight, new Rect(0f, 0f, texturesize, 1f), new Rect(xpos+width, ypos, texturesize, height), ScaleMode.StretchToFill);

		return new Vector2(width-texturesize, height-texturesize);
	}
	
	
	/// <summary>
	/// Same outline built from the current startx, starty and desiredx; heightFromTop must hold the
	/// panel height, as it does once OnGUI finishes, not the mid-frame cursor.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline() {
		
		int height =heightFromTop;
		int xpos = startx;
		int ypos = starty;
		int width= desiredx;
		
		GUI.DrawTexture(new Rect(xpos, ypos, width, height), background);
		
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos-texturesize, texturesize, texturesize), topleftcorner);
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos+height, texturesize, texturesize), botleftcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos-texturesize, texturesize, texturesize), toprightcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos+height, texturesize, texturesize), botrightcorner);
		
		TileTexture(hortileableTop, new Rect(0f, 0f, 1f, texturesize), new Rect(xpos, ypos-texturesize, width, texturesize), ScaleMode.StretchToFill);
		TileTexture(vertileableLeft, new Rect(0f, 0f, texturesize, 1f), new Rect(xpos-texturesize, ypos, texturesize, height), ScaleMode.StretchToFill);
		TileTexture(hortileableBottom, new Rect(0f, 0f, 1f, texturesize), new Rect(xpos, ypos+height, width, texturesize), ScaleMode.StretchToFill);
		TileTexture(vertileableRight, new Rect(0f, 0f, texturesize, 1f), new Rect(xpos+width, ypos, texturesize, height), ScaleMode.StretchToFill);
		
		return new Vector2(width-texturesize, height-texturesize);
	}
	
	/// <summary>
	/// Draws the texture once over areaToFill using scaleMode; the tile rect is ignored, so with
	/// StretchToFill the edges and dividers are stretched rather than repeated.
	/// </summary>
	void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode) {
		GUI.DrawTexture(areaToFill, texture, scaleMode);
	}
	
	#endregion
	
	/// <summary>
	/// Lieutenant and Sergeant map to one ability regardless of type; other ranks are looked up by
	/// type, and combinations with no entry, including FollowerType.None, return an empty string.
	/// </summary>
	private string GetAbilityName(FollowerType type, FollowerRank rank){
		
		string str = string.Empty;
		
		if(rank == FollowerRank.Lieutenant)
			return "Rally";
		else if(rank == FollowerRank.Sergeant)
			return "Smoke Bomb";
		
		switch(type) {
		case FollowerType.Soldier:
			if(rank == FollowerRank.Recruit)
				return  "Flawless Defence";
			else if(rank == FollowerRank.ManAtArms)
				return "Stun";
			else if(rank == FollowerRank.Veteran)
				return "Guard";
			break;
		case FollowerType.Hunter:
			if(rank == FollowerRank.Recruit)
				return  "Quick Shot";
			else if(rank == FollowerRank.ManAtArms)
				return  "Rebuke";
			else if(rank == FollowerRank.Veteran)
				return  "Aimed Shot";
			break;
		case FollowerType.Scout:
			if(rank == FollowerRank.Recruit)
				return  "Feint";
			else if(rank == FollowerRank.ManAtArms)
				return  "Sneak";
			else if(rank == FollowerRank.Veteran)
				return  "Throwing Knife";	
			break;
		case FollowerType.Doctor:
			if(rank == FollowerRank.Recruit)
				return  "Restore";
			else if(rank == FollowerRank.ManAtArms)
				return "Cure";
			else if(rank == FollowerRank.Veteran)
				return "Revive";
			break;
		case FollowerType.Scholar:
			if(rank == FollowerRank.Recruit)
				return  "Logistics";
			else if(rank == FollowerRank.ManAtArms)
				return  "Coordinate Attack";
			else if(rank == FollowerRank.Veteran)
				return  "Distraction";
			break;
		case FollowerType.Champion:
			if(rank == FollowerRank.Recruit)
				return  "Stun";
			else if(rank == FollowerRank.ManAtArms)
				return  "Charge";
			else if(rank == FollowerRank.Veteran)
				return "Swipe";
			break;
		case FollowerType.Warrior:
			if(rank == FollowerRank.Recruit)
				return  "Sneak";
			else if(rank == FollowerRank.ManAtArms)
				return  "Taunt";
			else if(rank == FollowerRank.Veteran)
				return  "Anticipate Opening";
			break;
		case FollowerType.Trapper:
			if(rank == FollowerRank.Recruit)
				return  "Quick Shot";
			else if(rank == FollowerRank.ManAtArms)
				return  "Poison Sting";
			else if(rank == FollowerRank.Veteran)
				return  "Hailstorm";
			break;
		case FollowerType.Shaman:
			if(rank == FollowerRank.Recruit)
				return  "Restore";
			else if(rank == FollowerRank.ManAtArms)
				return  "Curse";
			else if(rank == FollowerRank.Veteran)
				return "Terrify";
			break;
		case FollowerType.Amazon:
			if(rank == FollowerRank.Recruit)
				return  "Acrobatic Strike";
			else if(rank == FollowerRank.ManAtArms)
				return  "Poison Sting";
			else if(rank == FollowerRank.Veteran)
				return "Deft Strike";		
			break;
		}	
	
		return str.Replace("[HOTKEY]", "-");

	}
	
	/// <summary>
	/// Resolves the type and rank mapping to an icon from GUIStyleLibrary; the Lieutenant and
	/// Sergeant icons stay in place because the switch branches only check Recruit, ManAtArms and
	/// Veteran.
	/// </summary>
	private Texture GetPromotionAbilityIcon(FollowerType type, FollowerRank rank)
	{
		string textname=string.Empty;
		UnityEngine.Object texture = null;
		if(rank == FollowerRank.Lieutenant)
		{
			textname="AbilityRally";
			texture = GUIStyleLibrary.Instance.AbilityRally;
		}
		else if(rank == FollowerRank.Sergeant)
		{
			textname="AbilitySmokeBomb";
			texture = GUIStyleLibrary.Instance.AbilitySmokeBomb;
		}
		
		switch(type) {
		case FollowerType.Soldier:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityFlawlessDefence";
				texture = GUIStyleLibrary.Instance.AbilityFlawlessDefence;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityStun";
				texture = GUIStyleLibrary.Instance.AbilityStun;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityGuard";
				texture = GUIStyleLibrary.Instance.AbilityGuard;
			}
			break;
		case FollowerType.Hunter:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityRebuke";
				texture = GUIStyleLibrary.Instance.AbilityRebuke;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityQuickShot";
				texture = GUIStyleLibrary.Instance.AbilityQuickShot;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityAimedShot";
				texture = GUIStyleLibrary.Instance.AbilityAimedShot;
			}
			break;
		case FollowerType.Scout:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityFeint";
				texture = GUIStyleLibrary.Instance.AbilityFeint;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilitySneak";
				texture = GUIStyleLibrary.Instance.AbilitySneak;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityThrowingKnife";
				texture = GUIStyleLibrary.Instance.AbilityThrowingKnife;
			}
			break;
		case FollowerType.Doctor:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityRestore";
				texture = GUIStyleLibrary.Instance.AbilityRestore;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityCure";
				texture = GUIStyleLibrary.Instance.AbilityCure;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityRevive";
				texture = GUIStyleLibrary.Instance.AbilityRevive;
			}
			break;
		case FollowerType.Scholar:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityLogistics";
				texture = GUIStyleLibrary.Instance.AbilityLogistics;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityCoordinateAttack";
				texture = GUIStyleLibrary.Instance.AbilityCoordinateAttack;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityDistraction";
				texture = GUIStyleLibrary.Instance.AbilityDistraction;
			}
			break;
		case FollowerType.Champion:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityStun";
				texture = GUIStyleLibrary.Instance.AbilityStun;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityCharge";
				texture = GUIStyleLibrary.Instance.AbilityCharge;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilitySwipe";
				texture = GUIStyleLibrary.Instance.AbilitySwipe;
			}
			break;
		case FollowerType.Warrior:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilitySneak";
				texture = GUIStyleLibrary.Instance.AbilitySneak;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityTaunt";
				texture = GUIStyleLibrary.Instance.AbilityTaunt;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityAnticipateOpening";
				texture = GUIStyleLibrary.Instance.AbilityAnticipateOpening;
			}
			break;
		case FollowerType.Trapper:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityQuickShot";
				texture = GUIStyleLibrary.Instance.AbilityQuickShot;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityPoisonSting";
				texture = GUIStyleLibrary.Instance.AbilityPoisonSting;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityHailstorm";
				texture = GUIStyleLibrary.Instance.AbilityHailstorm;
			}
			break;
		case FollowerType.Shaman:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityRestore";
				texture = GUIStyleLibrary.Instance.AbilityRestore;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityCurse";
				texture = GUIStyleLibrary.Instance.AbilityCurse;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityTerrify";
				texture = GUIStyleLibrary.Instance.AbilityTerrify;
			}
			break;
		case FollowerType.Amazon:
			if(rank == FollowerRank.Recruit)
			{
				textname="AbilityAcrobaticStrike";
				texture = GUIStyleLibrary.Instance.AbilityAcrobaticStrike;
			}
			else if(rank == FollowerRank.ManAtArms)
			{
				textname="AbilityPoisonSting";
				texture = GUIStyleLibrary.Instance.AbilityPoisonSting;
			}
			else if(rank == FollowerRank.Veteran)
			{
				textname="AbilityDeftStrike";
				texture = GUIStyleLibrary.Instance.AbilityDeftStrike;
			}	
			break;
		}
		// Returns the icon only when the library field holds a Texture; an unmatched combination
		// or a missing library asset logs an error and returns null.
		if(texture!=null)
		{
			if(texture is Texture)
			{
				return (Texture)texture;
			}
			else{
				Debug.LogError("Loaded object is not a texture!");
				return null;
			}
		}
		else{
			Debug.LogError("Loaded object is null!");
			return null;
		}
		
	}
}
