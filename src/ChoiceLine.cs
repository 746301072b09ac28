/*
 * Bundles one choice entry: an icon, a tooltip key, its raw text, the styled chunks that
 * DisplayComponent.CalculateChoiceHeight lays out, and a flag.
 */
using System.Collections.Generic;
using UnityEngine;

public struct ChoiceLine {
	public Texture icon;
	public string tooltipkey;
	public string unprocessedtext;
	public List<WordChunk> text;
	public bool dialogchoice;
	
	public ChoiceLine(Texture icon, string tooltipkey, string unprocessedtext, List<WordChunk> text, bool dialogchoice) {
		this.icon = icon;
		this.tooltipkey = tooltipkey;
		this.unprocessedtext = unprocessedtext;
		this.text = text;
		this.dialogchoice = dialogchoice;
	}
}
