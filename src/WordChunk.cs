/*
 * Pairs a piece of text with the GUIStyle used to measure it.
 */
using UnityEngine;

public struct WordChunk {
	public GUIStyle guistyle;
	public string text;
	
	public WordChunk(GUIStyle guistyle, string text) {
		this.guistyle = guistyle;
		this.text = text;
	}
}
