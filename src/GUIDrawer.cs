using UnityEngine;

/// <summary>Draws the framed window every dialog is laid out in, sized from the scene's DialogGUI layout values.</summary>
public class GUIDrawer : MonoBehaviour
{
	public Texture background;
	public Texture topleftcorner, toprightcorner, botleftcorner, botrightcorner;
	public Texture hortileableTop, hortileableBottom, vertileableLeft, vertileableRight;
	public Texture centerDivider;
	
	private DialogGUI dialogui;
	
	/// <summary>
	/// Draws the window centred on the screen (its frame outside the content area, and with twoPages the
	/// divider between the pages), then opens two groups, the frame and the content area inside it, which
	/// the caller closes with two EndGroup calls. Returns the size of the content area.
	/// </summary>
	public Vector2 DisplayWindow(bool twoPages)
	{
		if (dialogui == null)
		{
			dialogui = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();
		}
		int frame = dialogui.texturesize;
		int height = (int)(Screen.height * dialogui.heightpercentage) - 2 * frame;
		int width = Mathf.Min((int)(height * dialogui.ratioWidth / dialogui.ratioHeight), Screen.width - 2 * frame);
		int x = Screen.width / 2 - width / 2;
		int y = (int)(Screen.height * dialogui.heightfromtop) + frame;
		
		GUI.DrawTexture(new Rect(x, y, width, height), background);
		GUI.DrawTexture(new Rect(x - frame, y - frame, frame, frame), topleftcorner);
		GUI.DrawTexture(new Rect(x + width, y - frame, frame, frame), toprightcorner);
		GUI.DrawTexture(new Rect(x - frame, y + height, frame, frame), botleftcorner);
		GUI.DrawTexture(new Rect(x + width, y + height, frame, frame), botrightcorner);
		GUI.DrawTexture(new Rect(x, y - frame, width, frame), hortileableTop);
		GUI.DrawTexture(new Rect(x, y + height, width, frame), hortileableBottom);
		GUI.DrawTexture(new Rect(x - frame, y, frame, height), vertileableLeft);
		GUI.DrawTexture(new Rect(x + width, y, frame, height), vertileableRight);
		if (twoPages)
		{
			GUI.DrawTexture(new Rect(x + width / 2 - dialogui.centertexturesize / 2, y, dialogui.centertexturesize, height), centerDivider);
		}
		
		GUI.BeginGroup(new Rect(x - frame, y - frame, width + 2 * frame, height + 2 * frame));
		GUI.BeginGroup(new Rect(frame, frame, width, height));
		return new Vector2(width, height);
	}
}
