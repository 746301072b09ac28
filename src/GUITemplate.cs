/*
 * Draws a two-page dialog: the left page has an "Event Log" caption between trim lines, and the
 * right page has Camp and Close buttons. Awake finds the DialogGUI and GUIDrawer objects. Start
 * copies trim textures, layout ratios, the skin and the button style from DialogGUI into inherited
 * fields, so OnGUI depends on both having run. Each OnGUI pass resets the tooltip text and draws
 * both pages. On Repaint it then shows GUI.tooltip beside the mouse and stores it in tooltipsaved.
 * Either button plays the click sound through the HUD object's audio source.
 */
using UnityEngine;
using System.Collections.Generic;

public class GUITemplate: DialogGUI {
	
	/// <summary>
	/// This is the DialogGUI component on the object named "DialogGUI". It is the source of every
	/// style and layout value copied in Start.
	/// </summary>
	private DialogGUI dialogui;
	private List<DisplayComponent> displaycomponents;
	private Tooltips tooltipsbase;
	private GUIStyleLibrary guiStyleLibrary;
	
	private AudioClip soundButtonTap;
	private AudioClip soundButtonPromote;
	
	private string tooltiptext;
	
	/// <summary>
	/// GameObject.Find returns null when no object has that name, and GetComponent then throws a
	/// NullReferenceException. Both objects must therefore exist in the scene.
	/// </summary>
	void Awake()
	{
		tooltipsaved = string.Empty;
		scrollviewposition = Vector2.zero;
		displaycomponents = new List<DisplayComponent>();
		dialogui=GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		guidrawer=GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();
	}
	
	// Use this for initialization
	void Start () {
		
		tooltipsbase=new Tooltips();
		tooltipsystem=GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
		
		guiStyleLibrary = GUIStyleLibrary.Instance;
		
		buttonGUIstyle=dialogui.buttonGUIstyle;
		
		// The camera lookup prefers the object tagged MainCamera and falls back to an object named
		// "Camera".
		if (GameObject.FindGameObjectWithTag("MainCamera")!=null) {
			camera = GameObject.FindGameObjectWithTag("MainCamera");
		} else {
			camera = GameObject.Find("Camera");
		}
		
		soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
		soundButtonTap = GUIStyleLibrary.Instance.soundButtonTap;
		
		trimBottomMiddle=dialogui.trimBottomMiddle;
		trimBottomLeft=dialogui.trimBottomLeft;
		trimBottomRight=dialogui.trimBottomRight;
		
		trimTopMiddle=dialogui.trimTopMiddle;
		trimTopLeft=dialogui.trimTopLeft;
		trimTopRight=dialogui.trimTopRight;
		
		heightpercentage=dialogui.heightpercentage;
		heightfromtop=dialogui.heightfromtop;
		texturesize=dialogui.texturesize;
		centertexturesize=dialogui.centertexturesize;
		
		ratioHeight=dialogui.ratioHeight;
		ratioWidth=dialogui.ratioWidth;
		
		guiSkin=dialogui.guiSkin;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	void OnGUI()
	{	
		GUI.depth=10;
		
		tooltiptext=string.Empty;
		
		// PlayerInfo is looked up on the first OnGUI pass and cached after that.
		if (_playerInfo==null) {
			_playerInfo=GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
		}
		
		GUI.skin=dialogui.guiSkin;
		// The size returned by guidrawer.DisplayWindow sets both pages: each page is half its
		// width and its full height. A width of 900 gives 450.
		Vector2 size = guidrawer.DisplayWindow(true);
		int drawWindowWidth = (int)size.x;
		int drawWindowHeight = (int)size.y;

		
		int drawStartPositionX = Screen.width/2-drawWindowWidth/2 + marginleft5;
		int drawStartPositionY = (int)(Screen.height * heightfromtop) + texturesize - margintop5;
		
		int leftWindowWidth = (int)drawWindowWidth/2;
		int leftWindowHeight = (int)drawWindowHeight;
		
		// The group starts at the origin, so every coordinate inside it is relative to the
		// top-left corner of the screen or of any enclosing group.
		GUI.BeginGroup(new Rect(0, 0, leftWindowWidth, leftWindowHeight));

		GUIContent windowCaption = new GUIContent("Event Log");
		GUI.Label(new Rect(0  + marginleft5,    0  + margintop5 , 
		                   GUIStyleLibrary.Instance.headline28Style.CalcSize(windowCaption).x, 
		                   GUIStyleLibrary.Instance.headline28Style.CalcSize(windowCaption).y),
		          windowCaption, GUIStyleLibrary.Instance.headline28Style);
		
		//Draw the trimming lines
		DrawTrimLine(leftWindowWidth, 
		             (int)GUIStyleLibrary.Instance.headline28Style.CalcSize(windowCaption).y + margintop5,
		             DialogGUI.TrimBarDirection.Up,
		             5);
		// The lower trim line sits bottomInfoBar above the page bottom and marks off the button
		// strip.
		DrawTrimLine(leftWindowWidth, 
		             leftWindowHeight-bottomInfoBar,
		             DialogGUI.TrimBarDirection.Down,
		             5);

		
		// Logging pane
		Rect logButtonRect = new Rect(0, leftWindowHeight-bottomInfoBar,
		                              leftWindowWidth, bottomInfoBar);
		// Hovering over the bottom strip clears the tooltip text for this pass.
		if (logButtonRect.Contains(Event.current.mousePosition)) {
			tooltiptext = string.Empty;
		}
			
		GUI.EndGroup();
		
		// The right page is shifted by rightPageLeftOffset and is 30 pixels wider than the left
		// page.
		Rect rightDisplayBoundary = new Rect(
			leftWindowWidth + rightPageLeftOffset,
			0,
			leftWindowWidth + 30,
			leftWindowHeight);
		
		GUI.BeginGroup(rightDisplayBoundary);
		
		// Camp sits one button width plus one margin to the left of Close, and both buttons are
		// vertically centred in the strip. A Return KeyDown event enters the same branch.
		if (GUI.Button(new Rect(
			leftWindowWidth-rightPageLeftOffset-buttonGUIstyle.fixedWidth-2*marginleft5-buttonGUIstyle.fixedWidth, 
			leftWindowHeight-bottomInfoBar + bottomInfoBar/2 - buttonGUIstyle.fixedHeight/2, 
			buttonGUIstyle.fixedWidth, 
			buttonGUIstyle.fixedHeight
			), 
			"Camp", buttonGUIstyle)
		    ||
		    (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return)) {
			// The click plays only if the HUD-tagged object has an audio component.
			if (GameObject.FindGameObjectWithTag("HUD").audio!=null) {
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
		}
		
		if (GUI.Button(new Rect(
			leftWindowWidth-rightPageLeftOffset-buttonGUIstyle.fixedWidth-marginleft5, 
			leftWindowHeight-bottomInfoBar + bottomInfoBar/2 - buttonGUIstyle.fixedHeight/2, 
			buttonGUIstyle.fixedWidth, 
			buttonGUIstyle.fixedHeight
			), 
			"Close", buttonGUIstyle)) {
			if (GameObject.FindGameObjectWithTag("HUD").audio!=null) {
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
			}
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();
		GUI.EndGroup();	//End window group
		
		
		DrawTooltip(tooltiptext);
		// GUI.tooltip is read only on Repaint. The label is placed 10 pixels right of and below
		// the cursor, and Screen.height - y flips Input.mousePosition's bottom-left origin.
		// Tooltips starting with "Choice" are not drawn here but are still saved.
		if (Event.current.type==EventType.Repaint) {
			
			if (!string.IsNullOrEmpty(GUI.tooltip)){
				if (!GUI.tooltip.StartsWith ("Choice")) {
					// This draws a tooltip above the mouse pointer
					GUI.Label(new Rect(Input.mousePosition.x + 10, Screen.height-Input.mousePosition.y+10, 30000, 100), new GUIContent(GUI.tooltip));
				}
				tooltipsaved=GUI.tooltip;
				
			} else {
				tooltipsaved=GUI.tooltip;
			}
		}
	}
}
