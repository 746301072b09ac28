/*
 * Pairs a text chunk with its GUI style and caches its unwrapped size when constructed.
 */
using UnityEngine;

public class WordChunkTooltip {
	public GUIStyle guistyle;
	public string text;
	public Vector2 size;
	
	public WordChunkTooltip(GUIStyle guistyle, string text){
		this.guistyle = guistyle;
		this.text = text;
		
		size = guistyle.CalcSize(new GUIContent(text));
	}
}
