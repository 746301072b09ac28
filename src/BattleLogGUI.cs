/*
 * Shows a centred, scrollable Unity IMGUI window that lists player messages, each with a bullet
 * icon and outlined text that fades with the message's life value. Awake copies text styles and
 * layout values from the scene's DialogGUI object and builds italic, bold and selected variants;
 * Start fetches the rest, such as frame trims, the skin and the button style. Each OnGUI pass
 * first measures the height of every message, then draws them inside a scroll view sized to that
 * total. The Close button hands control back to GamePlayBMode, and other code fills the list
 * through ListPlayerMessages.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class BattleLogGUI : DialogGUI
{
	
	/// <summary>
	/// Points at the most recently awakened instance, so other code can reach the log without a
	/// scene search.
	/// </summary>
	public static BattleLogGUI instance;
	
	private bool loaded;
	
	private string selectedEventLog = string.Empty;
	private Vector2 scrollviewposition1;
	
	private GUIStyle datetyle;
	private bool setScrollBottom;
	
	private DialogGUI dialogui;
	/// <summary>
	/// Set to an empty list in Awake, so it is never null after Awake.
	/// </summary>
	private List<DisplayComponent> displaycomponents;
	private Tooltips tooltipsbase;
	private GUIStyleLibrary guiStyleLibrary;
	private AudioClip soundButtonTap;
	private AudioClip soundButtonPromote;
	private string tooltiptext;
	
	/// <summary>
	/// OnGUI reads and draws this list again on every GUI pass, so adding or removing a Message
	/// shows on the next repaint.
	/// </summary>
	private List<Message> listPlayerMessages;
	private Vector2 scrollviewpositionPlayerMess;
	/// <summary>
	/// Total scroll content height, rebuilt from margintop5 on every OnGUI pass, so a removed
	/// message also shrinks the scroll area.
	/// </summary>
	private int theightBL;
	
	// CONSTRUCTORS
	void Awake()
	{	
		tooltipsaved = string.Empty;
		
		// Assigned before anything else that could fail, so instance is set even if a later scene
		// lookup throws.
		instance = this;
		scrollviewposition = Vector2.zero;
		listPlayerMessages = new List<Message>();
		
		displaycomponents = new List<DisplayComponent>();
		
		// Needs an active object named "DialogGUI" with a DialogGUI component; most styles and
		// sizes below are copied from it.
		dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
		
		// Keep track of how many lights are on in the screen, start with zero.
		lightCounter = 0;
		
		datetyle = GUIStyleLibrary.Instance.headline24Style;
		
		// GUI Variables from DialogGUI
		descripstyle = dialogui.descripstyle;
		dialogstyle = dialogui.dialogstyle;
		playerdialogstyle = dialogui.playerdialogstyle;
		choicestyle = dialogui.choicestyle;
		
		// new GUIStyle(source) makes a separate copy, so setting Italic or Bold here leaves
		// DialogGUI's own styles unchanged.
		descripstyleitalics = new GUIStyle(descripstyle);
		descripstylebold = new GUIStyle(dialogui.descripstyle);
		
		descripstyleitalics.fontStyle = FontStyle.Italic;
		descripstylebold.fontStyle = FontStyle.Bold;
		
		dialogstyleitalics = new GUIStyle(dialogstyle);
		dialogstylebold = new GUIStyle(dialogstyle);
		
		dialogstyleitalics.fontStyle = FontStyle.Italic;
		dialogstylebold.fontStyle = FontStyle.Bold;
		
		playerdialogstyleitalics = new GUIStyle(dialogui.playerdialogstyle);
		playerdialogstylebold = new GUIStyle(dialogui.playerdialogstyle);
		
		playerdialogstyleitalics.fontStyle = FontStyle.Italic;
		playerdialogstylebold.fontStyle = FontStyle.Bold;
		
		choicestyleitalics = new GUIStyle(dialogui.choicestyle);
		choicestylebold = new GUIStyle(dialogui.choicestyle);
		
		choicestyleitalics.fontStyle = FontStyle.Italic;
		choicestylebold.fontStyle = FontStyle.Bold;
		
		choicestylecolor = new GUIStyle(dialogui.choicestyle);
		choicestylecolor.name = "Choicestylecolor";
		choicestylecolor.normal.textColor = dialogui.choiceprocchancecolor;
		
		choicestyleitalics.name = "Choicestyleitalics";
		choicestylebold.name = "Choicestylebold";
		
		choicestyleselected = new GUIStyle(dialogui.choicestyle);
		choicestyleselected.normal.textColor = dialogui.selectedchoicecolor;
		choicestyleselected.name = "Choicestyleselected";
		
		choicestyleitalicsselected = new GUIStyle(choicestyleitalics);
		choicestyleitalicsselected.normal.textColor = dialogui.selectedchoicecolor;
		choicestyleitalicsselected.name = "Choicestyleitalicsselected";
		
		choicestyleboldselected = new GUIStyle(choicestylebold);
		choicestyleboldselected.normal.textColor = dialogui.selectedchoicecolor;
		choicestyleboldselected.name = "Choicestyleboldselected";
		
		ChoiceGenericIcon = dialogui.ChoiceGenericIcon;
		choiceiconoffsetleft = dialogui.choiceiconoffsetleft;
		choiceiconoffsetright = dialogui.choiceiconoffsetright;
		choiceiconsize = dialogui.choiceiconsize;
		
		textmarginbot = dialogui.textmarginbot;
		choicemargintop = dialogui.choicemargintop;
		choicespacing = dialogui.choicespacing;
		
		// Temporary value; Start replaces it with DialogGUI's texturesize, and DrawWindowOutline
		// later resets it to the corner texture width.
		texturesize = 16;	
	}
	
	void Start()
	{
		// Components
		tooltipsbase = new Tooltips();
		tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
		guiStyleLibrary = GUIStyleLibrary.Instance;
		
		buttonGUIstyle = dialogui.buttonGUIstyle;
		
		// Prefers the object tagged MainCamera and falls back to one named "Camera" only when no
		// tagged camera exists.
		if (GameObject.FindGameObjectWithTag("MainCamera") != null)
        {
        	camera = GameObject.FindGameObjectWithTag("MainCamera");
        }
        else
        {
        	camera = GameObject.Find("Camera");
        }
        
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		// Images
        trimBottomMiddle = dialogui.trimBottomMiddle;
        trimBottomLeft = dialogui.trimBottomLeft;
        trimBottomRight = dialogui.trimBottomRight;
        trimTopMiddle = dialogui.trimTopMiddle;
        trimTopLeft = dialogui.trimTopLeft;
        trimTopRight = dialogui.trimTopRight;
        
		// These layout values are read in Start rather than Awake, so they hold whatever DialogGUI
		// has by then.
		heightpercentage = dialogui.heightpercentage;
		heightfromtop = dialogui.heightfromtop;
		
		texturesize = dialogui.texturesize;
		centertexturesize = dialogui.centertexturesize;
		ratioHeight = dialogui.ratioHeight;
		ratioWidth = dialogui.ratioWidth;
		
		guiSkin = dialogui.guiSkin;
		scrollBarOffset = dialogui.scrollBarOffset;
		bottomInfoBar = dialogui.bottomInfoBar;
	}
	
	void Update()
	{
				
	}
	
	/// <summary>
	/// Frame pieces drawn by DrawWindowOutline; the top-left corner's width sets the frame
	/// thickness for every edge.
	/// </summary>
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
	
	private void OnGUI()
	{
		// On the first GUI pass, the language handler is found and loaded, and the method returns,
		// so nothing is drawn until the next pass.
		if (this._languageHandler == null)
		{
			this._languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			this._languageHandler.LoadLanguage();
			return;
		}
		
		GUI.depth = 1;
		
		GUI.skin = guiStyleLibrary.guiskin;
		
		int boxWidth = 480;
		int boxHeight = 640;
		
		// Centres the fixed 480 by 640 box; on a 1920 by 1080 screen xpos is 960 - 240 = 720 and
		// ypos is 540 - 320 = 220.
		int xpos = Screen.width / 2 - boxWidth / 2;
		int ypos = Screen.height / 2 - boxHeight / 2;
		
		var innerwidth = boxWidth - scrollBarOffset;
		
		DrawWindowOutline(Screen.width / 2 - boxWidth / 2, Screen.height / 2 - boxHeight / 2, boxWidth, boxHeight);
		
		// Positions inside the group are relative to the box's top-left corner, not the screen.
		GUI.BeginGroup(new Rect(xpos, ypos, boxWidth, boxHeight));
        // Title Label
		GUIContent actiontitle = new GUIContent(this._languageHandler.ShowTranslation("Player Messages", LanguagesSupported.en));
        GUI.Label(new Rect(marginleft5, margintop5, guiStyleLibrary.headline28Style.CalcSize(actiontitle).x, guiStyleLibrary.headline28Style.CalcSize(actiontitle).y), actiontitle, GUIStyleLibrary.Instance.headline28Style);
        DrawTrimLine(boxWidth, (int)guiStyleLibrary.headline28Style.CalcSize(actiontitle).y + margintop5, TrimBarDirection.Up);

        // Top of the scroll view: the title height plus three margins, leaving room for the title
        // and the trim line drawn under it.
        int htitle = (int)guiStyleLibrary.headline28Style.CalcSize(actiontitle).y + (margintop5 * 3);

        theightBL = margintop5;
        
        // First pass, which only measures. Each row counts as the taller of its wrapped text and
        // the bullet background, plus a margin. For example, text 40 high over a 32-high
        // background adds 40 plus the margin.
        for (int i = 0; i < this.listPlayerMessages.Count; i++)
		{
			var textmaxheight = 0;
     		ParseText(this.listPlayerMessages[i].Text, PlayerMessage.Instance.messageStyle, PlayerMessage.Instance.bulletPoint.width + PlayerMessage.Instance.messageMarginLeft, 
				boxWidth - (marginleft5 * 4), out textmaxheight);
            if (textmaxheight > PlayerMessage.Instance.bulletPointBackground.height)
            {
                theightBL += marginleft5 + textmaxheight;
            }
            else
            {
                theightBL += marginleft5 + PlayerMessage.Instance.bulletPointBackground.height;
            }
		}
        // Begin the ScrollView
		scrollviewpositionPlayerMess = GUI.BeginScrollView(new Rect(5, htitle, innerwidth + (marginleft5 * 3), boxHeight - bottomInfoBar - htitle), scrollviewpositionPlayerMess, new Rect(0, 0, innerwidth, theightBL)); 
			
        // messages logs loop
		var mlistpos = 0;
		// Running y of the next row; it advances by the same taller-of-text-or-background rule as
		// the measuring loop.
		var startingY = margintop5;
       
		if (this.listPlayerMessages != null)
        {
			if (this.listPlayerMessages.Count > 0)
            {
				for (var i = 0; i < this.listPlayerMessages.Count; i++)
				{
                    Color ResetColor = GUI.color;
                    // Alpha comes from the message's Life, clamped to 0..1. A Life of 2.5 draws
                    // fully opaque and 0.4 draws at 40%, so messages fade as Life drops.
                    GUI.color = new Color(ResetColor.r, ResetColor.g, ResetColor.b, Mathf.Clamp((float)this.listPlayerMessages[i].Life, 0f, 1f));
					GUI.DrawTexture(new Rect(mlistpos, startingY, PlayerMessage.Instance.bulletPoint.width, PlayerMessage.Instance.bulletPoint.height), PlayerMessage.Instance.bulletPoint);
					
	                 GUI.color = new Color(this.listPlayerMessages[i].Color.r, this.listPlayerMessages[i].Color.g, this.listPlayerMessages[i].Color.b, Mathf.Clamp((float)this.listPlayerMessages[i].Life, 0f, 1f));
                     var textmaxheight = 0;
                     // ParseText is called again with the same arguments as in the measuring pass,
                     // so the drawn text and its height match what was measured.
                     var text = ParseText(this.listPlayerMessages[i].Text, PlayerMessage.Instance.messageStyle, PlayerMessage.Instance.bulletPoint.width +
                                                      PlayerMessage.Instance.messageMarginLeft, boxWidth - (marginleft5 * 4), out textmaxheight);
                     DrawOutline(new Rect(mlistpos + PlayerMessage.Instance.bulletPoint.width + PlayerMessage.Instance.messageMarginLeft, startingY, PlayerMessage.Instance.messageStyle.CalcSize(new GUIContent(text)).x, textmaxheight), new GUIContent(text), PlayerMessage.Instance.messageStyle, Color.black, 1);
                     // Restores the colour saved before the bullet, so the tint and fade of one
                     // message don't carry over to the next row or the frame.
                     GUI.color = ResetColor;
                     if (textmaxheight > PlayerMessage.Instance.bulletPointBackground.height)
                     {
                         startingY += margintop5 + textmaxheight;
                     }
                     else
                     {
                         startingY += margintop5 + PlayerMessage.Instance.bulletPointBackground.height;
                     }

				
				}					
			}
        }
        GUI.EndScrollView();
        DrawTrimLine(boxWidth, boxHeight - bottomInfoBar,TrimBarDirection.Down);
        
		// The button sits at the right of the bottom bar, vertically centred in it: half the bar
		// height minus half the button height.
		if(GUI.Button(new Rect(boxWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, boxHeight - bottomInfoBar + (bottomInfoBar/2) - (buttonGUIstyle.fixedHeight/2),
                               buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), this._languageHandler.ShowTranslation("Close", LanguagesSupported.en), buttonGUIstyle))
		{
			CloseLog();
		}
		
        // Closes the group opened above; GUI.BeginGroup and GUI.EndGroup calls must pair up within
        // one OnGUI pass.
        GUI.EndGroup();
	}

/// <summary>
/// Plays the click sound only when the HUD-tagged object has an AudioSource, then sets the menu
/// state to None.
/// </summary>
void CloseLog()
{
    if(GameObject.FindGameObjectWithTag("HUD").audio != null)
    {
        GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
    }

    GamePlayBMode.INSTANCE.SwitchGUIState(GamePlayBMode.MenuState.None);
}

		
/// <summary>
/// Draws the label four times in outColor, shifted left, right, up and down by thickness, then once
/// more in its own colour on top. This gives a thickness-pixel outline.
/// </summary>
private void DrawOutline(Rect position, GUIContent text, GUIStyle style, Color outColor, int thickness)
{
	GUIStyle backupStyle = style;
	// GUIStyle is a reference type, so the colour change below reaches the caller's shared style;
	// saving and restoring textColor undoes it.
	Color backupEmph = style.normal.textColor;
	style.normal.textColor = outColor;
	position.x -= thickness;
	GUI.Label(position, text, style);
	position.x += thickness * 2;
	GUI.Label(position, text, style);
	position.x -= thickness;
	position.y -= thickness;
	GUI.Label(position, text, style);
	position.y += thickness * 2;
	GUI.Label(position, text, style);
	// Brings the position back to the original spot, so the final, true-coloured label covers the
	// centre of the four outline copies.
	position.y -= thickness;
	style.normal.textColor = backupEmph;
	GUI.Label(position, text, style);
	style = backupStyle;
}

/// <summary>
/// Fills the rectangle with the background, then places the corners and edges just outside it. For
/// a 480 by 640 box with 16-pixel corners, the frame spans 512 by 672, and the returned size is
/// (464, 624).
/// </summary>
private Vector2 DrawWindowOutline(int xpos, int ypos, int width, int height)
{
	texturesize = topleftcorner.width;
	GUI.DrawTexture(new Rect(xpos, ypos, width, height), background);
	GUI.DrawTexture(new Rect(xpos - texturesize, ypos - texturesize, texturesize, texturesize), topleftcorner);
	GUI.DrawTexture(new Rect(xpos - texturesize, ypos + height, texturesize, texturesize), botleftcorner);
	GUI.DrawTexture(new Rect(xpos + width, ypos - texturesize, texturesize, texturesize), toprightcorner);
	GUI.DrawTexture(new Rect(xpos + width, ypos + height, texturesize, texturesize), botrightcorner);
	
	// Each edge texture is stretched along the length of its side, at texturesize thickness.
	TileTexture(hortileableTop, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos - texturesize, width, texturesize), ScaleMode.StretchToFill);
	TileTexture(vertileableLeft, new Rect(0, 0, texturesize, 1), new Rect(xpos - texturesize, ypos, texturesize, height), ScaleMode.StretchToFill);
	TileTexture(hortileableBottom, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos + height, width, texturesize), ScaleMode.StretchToFill);
	TileTexture(vertileableRight, new Rect(0, 0, texturesize, 1), new Rect(xpos + width, ypos, texturesize, height), ScaleMode.StretchToFill);
	
	return new Vector2(width - texturesize, height - texturesize);
}

/// <summary>
/// Draws the texture once, scaled into areaToFill with the given ScaleMode.
/// </summary>
private void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode)
{
	GUI.DrawTexture(areaToFill, texture, scaleMode);
}
		
	#region Properties

    /// <summary>
    /// The getter returns the stored list itself, so callers change what OnGUI shows by editing it;
    /// the setter replaces the list wholesale.
    /// </summary>
    public List<Message> ListPlayerMessages
    {
        get { return listPlayerMessages; }
        set { listPlayerMessages = value; }
    }

	#endregion
}
