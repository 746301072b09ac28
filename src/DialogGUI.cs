/*
 * Gathers shared layout values, styles, textures and text helpers, plus an event window that is
 * filled through calls and drawn each frame in OnGUI. Content is built with ClearEvent,
 * PostDescriptionText, DisplayImage, UpdateResourceDelta and SetChoices. OnGUI then stacks the
 * title, image, text blocks, resource lines and choice buttons downward inside a group centred on
 * the screen. A click only records its index in selectedchoice for other code to read. All the
 * ParseText variants hand the wrapping to GUIStyleLibrary.ParseText.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every dialog (layout values, trims, styles, icons and helpers that subclasses copy from the
/// scene's "DialogGUI" in Start) and, on that scene object, the event window.
/// </summary>
public class DialogGUI : MonoBehaviour
{
	public enum TrimBarDirection
	{
		Up,
		Down
	}
	
	public enum DialogGUIMode
	{
		NormalDialog,
		ImageDialog
	}
	
	/// <summary>
	/// Assigned to GUI.depth before the event window draws; in Unity's immediate-mode GUI a lower
	/// depth draws on top.
	/// </summary>
	public static int dialogGUIDepth = 10;
	
	#region Layout
	// The window is heightpercentage of the screen high, starts heightfromtop of the screen down and is
	// ratioWidth:ratioHeight wide (see GUIDrawer.DisplayWindow); texturesize is its frame thickness.
	public float heightfromtop = 0.1f;
	public float heightpercentage = 0.8f;
	public float ratioWidth = 16f;
	public float ratioHeight = 10f;
	public int texturesize = 16;
	public int centertexturesize = 16;
	public int marginleft5 = 5;
	public int margintop5 = 5;
	public int topmargin5 = 5;
	public int rightPageLeftOffset = 20;
	public int bottomInfoBar = 52;
	public int scrollBarOffset = 30;
	public int scrollBarOffsetRight = 20;
	public int resourcetexturesize = 32;
	public int buttonArrowWidth = 32;
	public int iconAbilityWidth = 48;
	public int iconAbilityHeight = 48;
	public int iconItemWidth = 48;
	public int iconItemHeight = 48;
	public int iconResourceWidth = 32;
	public int iconResourceHeight = 32;
	public int tinyPortraitWidth = 64;
	public int tinyPortraitHeight = 64;
	public int smallPortraitWidth = 96;
	public int smallPortraitHeight = 96;
	public int choiceiconoffsetleft = 5;
	public int choiceiconoffsetright = 5;
	public int choiceiconsize = 32;
	public int choicemargintop = 10;
	public int choicespacing = 5;
	public int textmarginbot = 10;
	public float dampenR = 0.25f;
	public float dampenG = 0.25f;
	public float dampenB = 0.25f;
	#endregion
	
	#region Shared state
	public GameObject camera;
	public GameObject confirmGUI;
	public GUIDrawer guidrawer;
	public TooltipSystem tooltipsystem;
	public LanguageHandler _languageHandler;
	public PlayerInfo _playerInfo;
	public string tooltipsaved = string.Empty;
	public Vector2 scrollviewposition;
	public Vector2 scrollviewposition2;
	public Vector2 scrollviewposition3;
	public int lightCounter;
	/// <summary>
	/// -1 means no choice has been clicked; any other value is an index into choices and draws that
	/// button with the selected style.
	/// </summary>
	public int selectedchoice = -1;
	public Dictionary<string, Texture2D> portraitsDictionary = new Dictionary<string, Texture2D>();
	#endregion
	
	#region Styles
	public GUISkin guiSkin;
	public AudioClip soundButtonClick;
	public GUIStyle buttonGUIstyle, buttonGreyedGUIstyle, buttonArrowLeftStyle, buttonArrowRightStyle;
	public GUIStyle descripstyle, descripstyleitalics, descripstylebold;
	public GUIStyle dialogstyle, dialogstyleitalics, dialogstylebold;
	public GUIStyle playerdialogstyle, playerdialogstyleitalics, playerdialogstylebold;
	public GUIStyle choicestyle, choicestyleitalics, choicestylebold, choicestylecolor;
	public GUIStyle choicestyleselected, choicestyleitalicsselected, choicestyleboldselected;
	public Color choiceprocchancecolor = new Color(0.9f, 0.75f, 0.3f);
	public Color selectedchoicecolor = new Color(1f, 0.9f, 0.6f);
	#endregion
	
	#region Textures
	public Texture trimTopLeft, trimTopMiddle, trimTopRight, trimBottomLeft, trimBottomMiddle, trimBottomRight;
	public Texture verticalBarDivider, verticalBarDividerSmallTop, verticalBarDividerSmallBottom;
	public Texture selectionCross, toggleOffBox, promotionArrow, SmallIconFrame, EquipmentIcon, GenericIcon;
	public Texture maleportrait, femaleportrait;
	public Texture CombatIcon, DiplomacyIcon, HealingIcon, HuntingIcon, ScoutingIcon, LeaderchipIcon;
	public Texture DoctorIcon, HunterIcon, ScholarIcon, ScoutIcon, SoldierIcon;
	public Texture AmazonIcon, ShamanIcon, TrapperIcon, WarriorIcon, ChampionIcon, CivilianIcon;
	public Texture DoctorIconSmall, HunterIconSmall, ScholarIconSmall, ScoutIconSmall, SoldierIconSmall;
	public Texture AmazonIconSmall, ShamanIconSmall, TrapperIconSmall, WarriorIconSmall, ChampionIconSmall, CivilianIconSmall;
	public Texture RankRecruitIcon, RankManAtArmsIcon, RankVeteranIcon, RankSergeantIcon, RankLieutenantIcon;
	public Texture RankRecruitIconSmall, RankManAtArmsIconSmall, RankVeteranIconSmall, RankSergeantIconSmall, RankLieutenantIconSmall;
	public Texture smallTayanna, smallAnacoana, smallCacama, smallMaleWarrior, smallMaleShaman;
	public Texture smallFemaleDoctor, smallMaleDoctor, smallFemaleHunter, smallMaleHunter, smallFemaleScholar, smallMaleScholar;
	public Texture smallFemaleScout, smallMaleScout, smallFemaleSoldier, smallMaleSoldier;
	public Texture ChoiceGenericIcon, ChoiceCombatIcon, ChoiceTacticsIcon, ChoiceHuntingIcon, ChoiceDiplomacyIcon, ChoiceLeaderchipIcon;
	public Texture ChoiceHealingIcon, ChoiceScoutingIcon, ChoiceFollowerChoiceIcon, ChoiceTradingIcon, ChoiceEquipmentIcon;
	public Texture ChoiceValuablesIcon, ChoiceRationsIcon, ChoiceMedicineIcon, ChoiceOfferGiftIcon, ChoiceQuitIcon;
	#endregion
	
	#region Event window state
	/// <summary>
	/// OnGUI draws only while Visible is true and Concealed is false, so Concealed hides the window
	/// without touching Visible.
	/// </summary>
	public bool Visible;
	public bool Concealed;
	public string EventTitle = string.Empty;
	public List<string> descriptionTexts = new List<string>();
	public List<string> choices = new List<string>();
	public List<Follower> ListSelectedFollowers = new List<Follower>();
	/// <summary>
	/// Running total per resource since the last ClearEvent. A resource whose changes cancel out
	/// keeps its entry and is drawn as 0.
	/// </summary>
	public Dictionary<Resource, int> resourceDeltas = new Dictionary<Resource, int>();
	/// <summary>
	/// In ImageDialog, displayedImage is drawn above the text; switching to NormalDialog clears it.
	/// </summary>
	public DialogGUIMode dialogGUIMode;
	public Texture2D displayedImage;
	public bool sortingAllowed = true;
	#endregion
	
	#region Helpers
	
	/// <summary>
	/// Draws a trim bar of the given width with its top at y, starting at x: the end pieces at both ends and
	/// the middle piece stretched between them. Up uses the top trims, Down the bottom ones.
	/// </summary>
	public void DrawTrimLine(int width, int y, TrimBarDirection direction, int x = 0)
	{
		// Each piece is picked by direction. The middle gets whatever width the two end pieces
		// leave: width 200 with 16-pixel ends gives a 168-pixel middle starting at x + 16.
		Texture left = direction == TrimBarDirection.Up ? trimTopLeft : trimBottomLeft;
		Texture middle = direction == TrimBarDirection.Up ? trimTopMiddle : trimBottomMiddle;
		Texture right = direction == TrimBarDirection.Up ? trimTopRight : trimBottomRight;
		GUI.DrawTexture(new Rect(x, y, left.width, left.height), left);
		GUI.DrawTexture(new Rect(x + left.width, y, width - left.width - right.width, middle.height), middle);
		// Right-aligned so the right edge lands exactly at x + width.
		GUI.DrawTexture(new Rect(x + width - right.width, y, right.width, right.height), right);
	}
	
	public void DrawTooltip(string tooltiptext)
	{
		if (!string.IsNullOrEmpty(tooltiptext))
		{
			// The TooltipSystem is looked up by object name only on first use and then cached in
			// the field; empty text skips the lookup entirely.
			if (tooltipsystem == null)
			{
				tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();
			}
			tooltipsystem.DrawTooltip(tooltiptext);
		}
	}
	
	/// <summary>
	/// OnGUI uses the returned string as the label text and the height as the label's rectangle
	/// height.
	/// </summary>
	public string ParseText(string text, GUIStyle font, int initialX, int finalX, out int height)
	{
		return GUIStyleLibrary.ParseText(text, font, initialX, finalX, out height);
	}
	
	// Also gives the width of the last wrapped line.
	public string ParseText(string text, GUIStyle font, int initialX, int finalX, out int height, out int lastLineWidth)
	{
		string parsed = GUIStyleLibrary.ParseText(text, font, initialX, finalX, out height);
		// Measures the text after the last newline; with no newline LastIndexOf gives -1, so
		// Substring(0) measures the whole string. For "ab\ncd" it measures "cd".
		lastLineWidth = (int)font.CalcSize(new GUIContent(parsed.Substring(parsed.LastIndexOf('\n') + 1))).x;
		return parsed;
	}
	
	/// <summary>
	/// Same result as ParseText; the overload below calls it and discards the height.
	/// </summary>
	public string ParseTextPages(string text, GUIStyle font, int initialX, int finalX, out int height)
	{
		return GUIStyleLibrary.ParseText(text, font, initialX, finalX, out height);
	}
	
	public string ParseTextPages(string text, GUIStyle font, int initialX, int finalX)
	{
		int height;
		return GUIStyleLibrary.ParseText(text, font, initialX, finalX, out height);
	}
	
	// The width one space adds between two words in this style.
	public static int GetWhiteSpaceWidth(GUIStyle style)
	{
		// Subtracting the two measurements cancels the letter widths and the style's padding,
		// leaving only the space: for example, 25 - 19 gives 6 pixels.
		return (int)(style.CalcSize(new GUIContent("a a")).x - style.CalcSize(new GUIContent("aa")).x);
	}
	
	#endregion
	
	#region Event window
	
	// Text blocks of the current event, drawn in order.
	public void PostDescriptionText(string text)
	{
		// Blocks accumulate until ClearText or ClearEvent empties them.
		descriptionTexts.Add(text);
	}
	
	// The buttons under the text; a click sets selectedchoice to its index.
	public void SetChoices(List<string> texts)
	{
		// The caller's list itself is kept, not copied, so later changes to it show up in the
		// window. The reset to -1 keeps an earlier click from pointing into the new list.
		choices = texts;
		selectedchoice = -1;
	}
	
	// A new page: the text goes, the image stays.
	public void ClearText()
	{
		// Choices, resource deltas and the image are left in place.
		descriptionTexts.Clear();
	}
	
	// A new event: the window starts empty.
	public void ClearEvent()
	{
		// EventTitle, Visible and ListSelectedFollowers are not reset here.
		descriptionTexts.Clear();
		resourceDeltas.Clear();
		SetChoices(new List<string>());
		SwitchDialogGUIMode(DialogGUIMode.NormalDialog);
	}
	
	public void SwitchDialogGUIMode(DialogGUIMode mode)
	{
		dialogGUIMode = mode;
		if (mode == DialogGUIMode.NormalDialog)
		{
			// Only NormalDialog clears the image; switching to ImageDialog keeps whatever image is
			// already set.
			displayedImage = null;
		}
	}
	
	public void DisplayImage(Texture2D image)
	{
		displayedImage = image;
		// The mode is set directly rather than through SwitchDialogGUIMode, so the new image is
		// kept.
		dialogGUIMode = DialogGUIMode.ImageDialog;
	}
	
	// Sums the changes of each resource during the event, for display.
	public void UpdateResourceDelta(Resource resource, int delta)
	{
		int current;
		// TryGetValue leaves current at 0 for a resource not seen yet, so deltas of -3 then +5
		// store -3 and then 2.
		resourceDeltas.TryGetValue(resource, out current);
		resourceDeltas[resource] = current + delta;
	}
	
	public void AllowSorting()
	{
		sortingAllowed = true;
	}
	
	void OnGUI()
	{
		if (!Visible || Concealed)
		{
			return;
		}
		// Set on every call, because GUI.depth applies to the script that sets it during its own
		// OnGUI.
		GUI.depth = dialogGUIDepth;
		// The window is half the screen wide and centred. On 1920x1080 with the defaults it is 960
		// by 864, placed at x 480, y 108.
		int width = Screen.width / 2;
		int height = (int)(Screen.height * heightpercentage);
		GUI.BeginGroup(new Rect(Screen.width / 2 - width / 2, (int)(Screen.height * heightfromtop), width, height));
		GUIStyle titleStyle = GUIStyleLibrary.Instance.headline28Style;
		// y is the running top of the next element inside the group and is advanced after each
		// one.
		int y = margintop5;
		GUI.Label(new Rect(marginleft5, y, width - 2 * marginleft5, titleStyle.CalcSize(new GUIContent(EventTitle)).y), EventTitle, titleStyle);
		y += (int)titleStyle.CalcSize(new GUIContent(EventTitle)).y + margintop5;
		// The image is drawn at its own pixel size and is not scaled to the window.
		if (dialogGUIMode == DialogGUIMode.ImageDialog && displayedImage != null)
		{
			GUI.DrawTexture(new Rect(marginleft5, y, displayedImage.width, displayedImage.height), displayedImage);
			y += displayedImage.height + margintop5;
		}
		int textHeight;
		foreach (string text in descriptionTexts)
		{
			// Text wraps between marginleft5 and width - marginleft5, and TrimEnd drops any
			// trailing whitespace before the label draws it.
			string parsed = ParseText(text, descripstyle, marginleft5, width - marginleft5, out textHeight);
			GUI.Label(new Rect(marginleft5, y, width - 2 * marginleft5, textHeight), parsed.TrimEnd(), descripstyle);
			y += textHeight + textmarginbot;
		}
		foreach (KeyValuePair<Resource, int> delta in resourceDeltas)
		{
			// Positive values get a plus sign, negative ones already carry a minus, and zero shows
			// bare. The resource name is translated with the en language value.
			string line = (delta.Value > 0 ? "+" : string.Empty) + delta.Value + " " + LanguageHandler.Instance.ShowTranslation(delta.Key.ToString(), LanguagesSupported.en);
			GUI.Label(new Rect(marginleft5, y, width - 2 * marginleft5, descripstyle.CalcSize(new GUIContent(line)).y), line, descripstyle);
			y += (int)descripstyle.CalcSize(new GUIContent(line)).y;
		}
		y += choicemargintop;
		for (int i = 0; i < choices.Count; i++)
		{
			string parsed = ParseText(choices[i], choicestyle, marginleft5, width - marginleft5, out textHeight);
			// GUI.Button returns true on the click, so selectedchoice changes then and the
			// selected style appears on the next repaint.
			if (GUI.Button(new Rect(marginleft5, y, width - 2 * marginleft5, textHeight), parsed.TrimEnd(), i == selectedchoice ? choicestyleselected : choicestyle))
			{
				selectedchoice = i;
			}
			y += textHeight + choicespacing;
		}
		// Closes the group opened above; without it, later GUI calls would be offset and clipped
		// by this group.
		GUI.EndGroup();
	}
	
	#endregion
}
