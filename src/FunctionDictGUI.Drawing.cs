/*
 * Draws a centred 480 by 640 panel that lists the gameplay counters from
 * GamePlay.instance.FunctionDict and the follower names from
 * EventManager.instance.FollowerDictionary in a scroll view, framed by border and divider
 * textures. Start caches the shared styles once. OnGUI then recomputes the whole layout from the
 * current screen size on every GUI event. Pressing the Close button or Escape hands control back
 * to the game by clearing the menu state and returning to play mode.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class FunctionDictGUI : MonoBehaviour {
	
	/// <summary>
	/// OnGUI measures and draws with titleStyle, textStyle and buttonStyle without null checks, so
	/// these must be cached here before the panel can render.
	/// </summary>
	void Start () {
		titleStyle=GUIStyleLibrary.Instance.headline28SerifStyle;
		textStyle=GUIStyleLibrary.Instance.headline14Style;
		buttonStyle=GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle=GUIStyleLibrary.Instance.buttonGreyedStyle;
		buttonInvisibleStyle=GUIStyleLibrary.Instance.buttonInvisible;
		textbox = GUIStyleLibrary.Instance.textboxStyle;
	}
	
	void OnGUI() {
		// A lower GUI.depth draws on top. Depth 1 keeps this panel above GUITemplate, which uses
		// depth 10.
		GUI.depth=1;
		int width = 480;
		int height = 640;	
		// On a 1920x1080 screen this gives xpos 720 and ypos 220. On screens smaller than the
		// panel the values go negative and the panel is clipped.
		int xpos = Screen.width/2-width/2;
		int ypos = Screen.height/2-height/2;
		
		DrawTutorialWindowOutline(Screen.width/2-width/2,Screen.height/2-height/2,width,height);
		
		// yoffset accumulates the height taken by the caption and the divider, so the scroll view
		// starts just below them.
		int yoffset=0;
		GUIContent windowCaption = new GUIContent("Game Logic Variables");
		GUI.Label(new Rect(xpos + width/2 - titleStyle.CalcSize(windowCaption).x/2,ypos+yoffset,titleStyle.CalcSize(windowCaption).x,titleStyle.CalcSize(windowCaption).y),windowCaption,titleStyle);
		yoffset+=(int)titleStyle.CalcSize(windowCaption).y;
		
		// The divider is an 8-pixel cap at each end with the middle texture stretched over the
		// remaining width minus 16.
		GUI.DrawTexture(new Rect(xpos,ypos+yoffset,8,8), topLineLeft);
		TileTexture(topLineMiddle, new Rect(0,0,8,8), new Rect(xpos+8, ypos+yoffset, width-16, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos + width-8,ypos+yoffset,8,8), topLineRight);
		yoffset+=topLineLeft.height;
		
		if (GamePlay.instance.FunctionDict != null) {
			Dictionary<string, int> functionDict = GamePlay.instance.FunctionDict;
			// Follower rows sit inside this check, so they appear only when FunctionDict exists
			// and holds at least one entry.
			if (functionDict.Count > 0) {
				
				Rect viewrect = new Rect(xpos, ypos+yoffset, width, height-yoffset-bottomInfoBar);
				// Content height assumes every row is as tall as one sample line plus 5 pixels,
				// with one spare row; with 10 counters, no followers and 16-pixel text that is
				// 11 * 21 = 231 pixels. Follower rows are counted alongside the counters.
				scrollviewposition = GUI.BeginScrollView(viewrect, 
				                                         scrollviewposition, 
				                                         new Rect(xpos, ypos, width-25, (functionDict.Count+EventManager.instance.FollowerDictionary.Count+1)*(textStyle.CalcSize(new GUIContent("Blah blah")).y + 5)) );	
				int funcoffset = yoffset-(int)scrollviewposition.y;
				int yspacing = 5;
					
				// Rows use scroll-content coordinates starting at ypos+5, which matches the
				// content rect's y of ypos. Each row moves down by its own measured height plus 5.
				foreach (var key in functionDict.Keys) {
					GUIContent funcVarCaption = new GUIContent(key+": "+functionDict[key].ToString());
					GUI.Label(new Rect(xpos,ypos + yspacing,textStyle.CalcSize(funcVarCaption).x,textStyle.CalcSize(funcVarCaption).y),funcVarCaption,textStyle);
					yspacing+=(int)textStyle.CalcSize(funcVarCaption).y + 5;
				}
				// Follower rows follow the counters and show each key with its followerGivenName.
				foreach (var key in EventManager.instance.FollowerDictionary.Keys) {
					GUIContent funcVarCaption = new GUIContent(key+": "+EventManager.instance.FollowerDictionary[key].followerGivenName.ToString());
					GUI.Label(new Rect(xpos,ypos + yspacing,textStyle.CalcSize(funcVarCaption).x,textStyle.CalcSize(funcVarCaption).y),funcVarCaption,textStyle);
					yspacing+=(int)textStyle.CalcSize(funcVarCaption).y + 5;
				}
					
				GUI.EndScrollView();
			}
		}
		
		// The bottom divider sits bottomInfoBar (52) pixels above the panel's lower edge, which
		// leaves the strip where the Close button goes.
		GUI.DrawTexture(new Rect(xpos,ypos+height-bottomInfoBar,8,8), botLineLeft);
		TileTexture(botLineMiddle, new Rect(0,0,8,8), new Rect(xpos+8, ypos+height-bottomInfoBar, width-16, 8), ScaleMode.StretchToFill);
		GUI.DrawTexture(new Rect(xpos + width-8,ypos+height-bottomInfoBar,8,8), botLineRight);
		
		// The button is right-aligned and vertically centred in that strip, at y = ypos + 640 - 26
		// - fixedHeight/2.
		if (GUI.Button(new Rect(xpos + width-buttonStyle.fixedWidth,
		                        ypos+height - bottomInfoBar/2-buttonStyle.fixedHeight/2,
		                        buttonStyle.fixedWidth,
		                        buttonStyle.fixedHeight),
		               "Close", buttonStyle)
		||
		    Input.GetKeyDown(KeyCode.Escape)
		) {
			GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None);
			GamePlay.instance.SwitchGameState(GamePlay.GameState.PlayMode);
		}
	}
	
	/// <summary>
	/// The background fills the rectangle, while the corners and edges are drawn outside it,
	/// texturesize thick. The frame therefore extends texturesize past every side. With texturesize
	/// 16 a 480x640 call returns (464, 624), and OnGUI does not use the returned value.
	/// </summary>
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height)
	{	
		GUI.DrawTexture(new Rect(xpos, ypos, width, height), background);
		
		//Corners
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos-texturesize, texturesize, texturesize), topleftcorner);
		GUI.DrawTexture(new Rect(xpos-texturesize, ypos+height, texturesize, texturesize), botleftcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos-texturesize, texturesize, texturesize), toprightcorner);
		GUI.DrawTexture(new Rect(xpos+width, ypos+height, texturesize, texturesize), botrightcorner);
		
		//Horizontal sides
		//Top
		TileTexture(hortileableTop, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos-texturesize, width, texturesize), ScaleMode.StretchToFill);
		//Left
		TileTexture(vertileableLeft, new Rect(0, 0, texturesize, 1), new Rect(xpos-texturesize, ypos, texturesize, height), ScaleMode.StretchToFill);
		//Bottom
		TileTexture(hortileableBottom, new Rect(0, 0, 1, texturesize), new Rect(xpos, ypos+height, width, texturesize), ScaleMode.StretchToFill);
		//Right
		TileTexture(vertileableRight, new Rect(0, 0, texturesize, 1), new Rect(xpos+width, ypos, texturesize, height), ScaleMode.StretchToFill);
		return new Vector2(width-texturesize, height-texturesize);
	}
	
	/// <summary>
	/// Draws the texture over areaToFill using the given scale mode. With StretchToFill, one
	/// texture is stretched across the whole area.
	/// </summary>
	void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode)
	{
		GUI.DrawTexture(areaToFill, texture, scaleMode);
	}
}
