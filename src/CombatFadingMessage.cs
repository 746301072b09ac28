/*
 * Holds one floating combat message: its text, an optional icon, a style and the world position it
 * rises from, with progress starting at 0 and alpha at 1.
 */
using UnityEngine;

public class CombatFadingMessage {

	public Texture icon;
	public string text;
	public GUIStyle messageStyle;
	public float alpha;
	public float progress;
	public Vector3 initialPosition;


	public CombatFadingMessage(Texture icon, string text, GUIStyle messageStyle, Vector3 initialPosition) {
		this.icon = icon;
		this.text = text;
		this.messageStyle = messageStyle;
		this.initialPosition = initialPosition;
		this.progress = 0f;
		this.alpha = 1f;
	}
}
