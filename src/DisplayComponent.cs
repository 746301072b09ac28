/*
 * Describes one block of a dialog display and measures its drawn height in pixels. The constructor
 * picks the kind from displaytype: a list of ChoiceLines or a run of styled WordChunks.
 * CalculateHeight handles both kinds: for choices it sums CalculateChoiceHeight over every entry,
 * and for text it runs the same greedy wrap inline. Each wrap measures a chunk with its own
 * GUIStyle.CalcSize and adds DialogGUI.GetWhiteSpaceWidth after every chunk but the last.
 */
using System.Collections.Generic;
using UnityEngine;

public struct DisplayComponent {
	public DisplayType displaytype;
	public List<WordChunk> dtext;
	public List<ChoiceLine> choices;
	
	/// <summary>
	/// Only the list that matches displaytype is kept; the other becomes a new empty list, so any
	/// data passed in for the other kind is dropped.
	/// </summary>
	public DisplayComponent(DisplayType displaytype, List<WordChunk> dtext, List<ChoiceLine> choices) {
		if (displaytype == DisplayType.Choice) {
			this.choices = choices;
			this.dtext = new List<WordChunk>();
		} else {
			this.choices = new List<ChoiceLine>();
			this.dtext = dtext;
		}
		this.displaytype = displaytype;
	}
	
	public int CalculateHeight(int width, int iconsize, int iconoffsetleft, int iconoffsetright, int textmarginbot, int choicemargintop, int choicespacing) {
		if (displaytype == DisplayType.Choice) {
			int height = choicemargintop;
			for (int i=0; i<choices.Count; i++) {
				height += CalculateChoiceHeight(width, iconsize, iconoffsetleft, iconoffsetright, textmarginbot, choicemargintop, choicespacing, i);
			}
			
			return height;
		} else {
			int height = 0;
			int usedwidth = 0;
			int currentlineheight = 0;
			Vector2 tempvec = Vector2.zero;
			// A chunk that would push usedwidth past width starts a new line. With width 100 and
			// chunk widths 60, 50, 30 at heights 20, 20, 24, the lines are {60} and {50, 30},
			// giving a height of 20 + 24 = 44 before textmarginbot.
			for (int i=0; i<dtext.Count; i++) {
				WordChunk wordchunk = dtext[i];
				tempvec = wordchunk.guistyle.CalcSize(new GUIContent(wordchunk.text));
				if (i != dtext.Count-1) {
					tempvec.x += DialogGUI.GetWhiteSpaceWidth(dtext[i].guistyle);
				}
	
				if (usedwidth + tempvec.x > width) {
					height += currentlineheight;
					currentlineheight = (int)tempvec.y;
					// Sizes are floats but are truncated to int here, so fractional widths are
					// lost on each chunk.
					usedwidth = (int)tempvec.x;
				} else {
					usedwidth += (int)tempvec.x;
					if (tempvec.y > currentlineheight) {
						currentlineheight = (int)tempvec.y;
					}
				}
			}
		
			// Adds the last line, which is still open; an empty dtext leaves height at 0 and
			// returns only textmarginbot.
			if (usedwidth != 0) {
				height += currentlineheight;
			}
	
			return height + textmarginbot;
		}
	}
	
	public int CalculateChoiceHeight(int width, int iconsize, int iconoffsetleft, int iconoffsetright, int textmarginbot, int choicemargintop, int choicespacing, int index) {
		//returns height of each individual choice line
		if (displaytype != DisplayType.Choice) {
			Debug.LogError("Tried calculating the choice height of a non-choice display component");
			return 0;
		}
		
		// Choice text wraps in the width left beside the icon and its offsets.
		width = width - (iconsize + iconoffsetleft + iconoffsetright);
		
		List<WordChunk> chunks = choices[index].text;
		
		int height = 0;
		int usedwidth = 0;
		int currentlineheight = 0;
		Vector2 tempvec = Vector2.zero;
		for (int i=0; i<chunks.Count; i++) {
			WordChunk wordchunk = chunks[i];
			tempvec = wordchunk.guistyle.CalcSize(new GUIContent(wordchunk.text));
			if (i != chunks.Count-1) {
				tempvec.x += DialogGUI.GetWhiteSpaceWidth(chunks[i].guistyle);
			}

			if (usedwidth + tempvec.x > width) {
				height += currentlineheight;
				currentlineheight = (int)tempvec.y;
				usedwidth = (int)tempvec.x;
			} else {
				usedwidth += (int)tempvec.x;
				if (tempvec.y > currentlineheight) {
					currentlineheight = (int)tempvec.y;
				}
			}
		}
	
		if (usedwidth != 0) {
			height += currentlineheight;
		}
		// Each choice is at least iconsize tall, and every choice after the first adds
		// choicespacing, so n choices carry n - 1 spacings.
		if (height > iconsize) {
			if (index > 0) {
				return height + choicespacing;
			} else {
				return height;
			}
		} else {
			if (index > 0) {
				return iconsize + choicespacing;	
			} else {
				return iconsize;
			}
		}
	}
	
	/// <summary>
	/// Wraps words greedily in the same way as GUIStyleLibrary.ParseText, returning the wrapped
	/// text and its line count times the height of "Text" in font.
	/// </summary>
	string ParseTextPages(string text, GUIStyle font, int initialX, int finalX, out int height)
	{
	    string line = string.Empty;
	    string returnString = string.Empty;
	    string[] wordArray = text.Split(' ');
	
		int pagecount = 1;
	
	    foreach (string word in wordArray)
	    {
	        if (font.CalcSize(new GUIContent(line + " " + word)).x > (finalX - initialX))
	        {
	            returnString = returnString + line + '\n';
				pagecount++;
	            line = string.Empty;
	        }
	
	        line = line + word + ' ';
	    }
	
		height = pagecount * (int)font.CalcSize(new GUIContent("Text")).y;
	
	    return returnString + line;
	}	
}
