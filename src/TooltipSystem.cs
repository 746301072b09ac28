using UnityEngine;

/// <summary>
/// Draws tooltips beside the mouse: at once for DrawTooltip, and each GUI pass for the texts that the combat GUI
/// and the battle HUD hand on; the HUD tooltip fades once nothing hands it on any more.
/// </summary>
public class TooltipSystem : MonoBehaviour 
{
	public static TooltipSystem instance;
	
	public GUIStyle tooltipStyle;
	public int tooltipWidth = 300;
	public float fadeTime = 1f;
	
	private string tooltipText = string.Empty;
	private string hudText = string.Empty;
	private float hudTime;
	
	void Awake()
	{
		instance = this;
	}
	
	public void DrawTooltip(string text)
	{
		GUIContent content = new GUIContent(text);
		float height = tooltipStyle.CalcHeight(content, tooltipWidth);
		Vector2 mouse = Event.current.mousePosition;
		float x = Mathf.Min(mouse.x + 16, Screen.width - tooltipWidth);
		float y = Mathf.Min(mouse.y + 16, Screen.height - height);
		GUI.Box(new Rect(x, y, tooltipWidth, height), text, tooltipStyle);
	}
	
	public void DrawTooltipNRestartTime(string text)
	{
		tooltipText = text;
	}
	
	public void DrawTooltipHud(string text)
	{
		hudText = text;
		hudTime = Time.time;
	}
	
	public void RestartTimeAndFadeHud()
	{
		if (Time.time - hudTime > fadeTime)
		{
			hudText = string.Empty;
		}
	}
	
	void OnGUI()
	{
		GUI.depth = -10;
		if (tooltipText != string.Empty)
		{
			DrawTooltip(tooltipText);
		}
		if (hudText != string.Empty)
		{
			DrawTooltip(hudText);
		}
	}
}
