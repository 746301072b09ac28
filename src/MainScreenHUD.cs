using UnityEngine;

/// <summary>World-map HUD: the side menu buttons, their highlights and the console box.</summary>
public class MainScreenHUD : MonoBehaviour
{
	public static MainScreenHUD instance;

	public bool ToggleHUD = true;
	public bool ConsoleOpen;
	public bool mouseOverRightSideMenu;
	public bool MousePartOverview;
	public bool HighlightButtonInfo;
	public bool HighlightButtonCamping;
	public bool HighlightButtonFollowers;
	public int playerMessageOffset;

	void Awake()
	{
		instance = this;
	}
}
