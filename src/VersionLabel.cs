/*
 * Draws "version " plus the version field in black at the bottom-right of the screen, using a copy
 * of a shared headline style made in Start.
 */
using UnityEngine;

public class VersionLabel : MonoBehaviour
{
	GUIStyle textStyle;

	public string version;

	// Use this for initialization
	void Start ()
	{
		textStyle = new GUIStyle (GUIStyleLibrary.Instance.headline14Style);
	}
	
	void OnGUI ()
	{	
		GUI.color = Color.black;

		GUIContent versionTxt = new GUIContent("version " + version);

		// Measuring the text with this style keeps the label 5 pixels from the right and bottom
		// edges, whatever its length.
		GUI.Label(new Rect(Screen.width - textStyle.CalcSize(versionTxt).x - 5, Screen.height - textStyle.CalcSize(versionTxt).y - 5, textStyle.CalcSize(versionTxt).x , textStyle.CalcSize(versionTxt).y), versionTxt, textStyle);
			
	}
}
