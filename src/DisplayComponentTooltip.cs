/*
 * Estimates a tooltip's pixel height by greedily wrapping its word chunks to a given width.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisplayComponentTooltip {
	public List<WordChunkTooltip> dtext;

	public DisplayComponentTooltip(List<WordChunkTooltip> dtext){
		this.dtext = dtext;
	}

	public int CalculateHeight(int width, int textmarginbot){
		int height = 0;
		int curwidth = 0;
		
		int textheight = 0;
		Vector2 size = Vector2.zero;
		
		for(int idx=0;idx<dtext.Count;idx++){
			WordChunkTooltip wchunk = dtext[idx];
			
			size = wchunk.guistyle.CalcSize(new GUIContent(wchunk.text));
			if(idx != dtext.Count - 1) size.x += DialogGUI.GetWhiteSpaceWidth(dtext[idx].guistyle);

			// An overflowing chunk starts a new line and adds the previous line's tallest height;
			// at width 100, chunks 60 and 50 wide make two lines.
			if(curwidth + size.x > width){
				height += textheight;
				textheight = (int)size.y;
				curwidth = (int)size.x;
			} 
			else{
				curwidth += (int)size.x;
				if(size.y > textheight) textheight = (int)size.y;
			}
		}
		
		// Counts the last line; an empty list returns just the margin.
		if(curwidth != 0) height += textheight;
		
		return height + textmarginbot;
		
	}
}
