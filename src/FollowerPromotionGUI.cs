/*
 * Draws a centred promotion dialog for one follower and applies the promotion when the player
 * accepts. SetPromotionInfo stores the cost, target rank and follower, sorts the passive ability
 * list and raises a one-shot flag. While FollowerManagementGUI is in Promotion mode, OnGUI draws
 * the new rank with its flat stat bonus, the rank's active ability with its icon and wrapped
 * description, and a scrollable list of passive abilities tinted by the prerequisite checks.
 * Clicking an eligible row stores its index; Accept then spends experience, adds that ability,
 * sets the rank and returns the manager to Normal mode. Text wrapping and scroll height
 * measurement run only on the first Promotion-mode pass after SetPromotionInfo, and later passes
 * reuse the results cached in fields.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Call order matters here. Start must run before SetPromotionInfo, because the sort there works on
/// the list Start creates. SetPromotionInfo must run before the manager enters Promotion mode,
/// because OnGUI dereferences the selected follower as soon as it draws.
/// </summary>
public class FollowerPromotionGUI : MonoBehaviour
{
	/// <summary>
	/// Height in pixels of the strip at the bottom of the window that holds the buttons. The bottom
	/// divider is drawn this far above the window's bottom edge, and the buttons are centred
	/// vertically inside the strip.
	/// </summary>
	private int bottomInfoBar = 52;

	/// <summary>
	/// Selection and hover frames drawn behind a passive ability row. Like the outline and divider
	/// textures below, they are copied from FollowerManagementGUI in Start.
	/// </summary>
	private Texture passiveAbilitySelector;

	private Texture passiveAbilityHover;

	/// <summary>
	/// Edge pieces that DrawTutorialWindowOutline stretches along the four sides of the window.
	/// </summary>
	private Texture vertileableLeft;

	private Texture hortileableTop;

	private Texture vertileableRight;

	private Texture hortileableBottom;

	private Texture background;

	/// <summary>
	/// Corner pieces of the outline. Each is drawn texturesize pixels square, just outside the
	/// corner of the window rectangle.
	/// </summary>
	private Texture topleftcorner;

	private Texture botleftcorner;

	private Texture toprightcorner;

	private Texture botrightcorner;

	/// <summary>
	/// Ends and middle piece of the horizontal dividers. The top set is drawn under the title and
	/// between the stat block and the ability list; the bottom set marks the button bar.
	/// </summary>
	private Texture topLineLeft;

	private Texture topLineMiddle;

	private Texture topLineRight;

	private Texture botLineLeft;

	private Texture botLineMiddle;

	private Texture botLineRight;

	/// <summary>
	/// Side length in pixels of the corner pieces, and thickness of the outline edges.
	/// </summary>
	private int texturesize = 16;

	/// <summary>
	/// Scroll offset of the ability list. It is kept between GUI passes so the list stays where the
	/// player left it.
	/// </summary>
	private Vector2 scrollviewposition;

	/// <summary>
	/// Vertical gap added after each label row, both in the stat block and inside ability rows.
	/// </summary>
	private int labelsOffsetY = 10;

	private int margin5 = 5;

	private int margin8 = 8;

	private GUIStyle titleStyle;

	private GUIStyle textStyle;

	private GUIStyle buttonStyle;

	private GUIStyle buttonGreyedStyle;

	private GUIStyle buttonInvisibleStyle;

	private GUIStyle textbox;

	/// <summary>
	/// Stat captions that OnGUI refills from the language handler on every pass. After the widths
	/// are measured, ranklabel is overwritten with the translated name of the target rank.
	/// </summary>
	private string ranklabel;

	private string meleelabel;

	private string defenselabel;

	private string rangelabel;

	private string tooltiptext = "";

	//Tooltips will be gathered for the current language.
	private Tooltips tooltipsbase;
	private FollowerManagementGUI followerManagementGUI;

	/// <summary>
	/// Experience taken from the player's pool when the promotion is accepted.
	/// </summary>
	private int promotionCost;
	/// <summary>
	/// Rank the follower will receive. It picks the stat bonus, the active ability and icon, and
	/// the rank that passive ability prerequisites are checked against.
	/// </summary>
	private FollowerRank promotionRank;

	/// <summary>
	/// Used only in Start, to fill listabilities with every passive ability.
	/// </summary>
	private AbilitiesPassive abilitiesPassive;
	//List to store all available abilities and to show them throughout the scrollview.
	private List<AbilitiesPassive.AbilityPassive> listabilities;

    /// <summary>
    /// Maps each FollowerRank to its position in Enum.GetValues order, which is ascending by
    /// underlying value. IsPrerequisiteRankAccepted compares these positions.
    /// </summary>
    private Dictionary<FollowerRank, int> rankOrder;

	//Id of the Ability selected for promotion.
	private int lastselectedAbility = -1;

	//Follower that is promoting.
	private Follower followerSelected;

	/// <summary>
	/// Looked up on the first OnGUI call. Every visible string goes through its ShowTranslation.
	/// </summary>
	LanguageHandler _languageHandler;

	/// <summary>
	/// Wrapped text of the active ability description. It is computed once per SetPromotionInfo and
	/// reused on later passes.
	/// </summary>
	private string descriptionAbility;

	/// <summary>
	/// Pixel height of descriptionAbility as measured by ParseTextPages. It stays at 28 until the
	/// first measurement.
	/// </summary>
	private int descriptionAbilityHeight = 28;

	/// <summary>
	/// Wrapped descriptions of every passive ability, hidden ones included, so that entry j always
	/// lines up with listabilities[j].
	/// </summary>
	private List<string> descriptionPassiveAbilityList;
	
	/// <summary>
	/// Total content height of the ability scroll view. It is recomputed only on a pass where
	/// parseTextAllowed is set.
	/// </summary>
	private int heightScroll = 0;

	/// <summary>
	/// Set by SetPromotionInfo and cleared at the end of the first OnGUI pass that gets past the
	/// mode check. Wrapping and height measurement therefore run once per promotion rather than on
	/// every GUI event.
	/// </summary>
	private bool parseTextAllowed;

	/// <summary>
	/// Collects shared styles, builds the full passive ability list and borrows textures from the
	/// object named FollowerManagementGUI. If that object is missing, GameObject.Find returns null
	/// and the chained GetComponent call throws.
	/// </summary>
	void Start()
	{
		descriptionPassiveAbilityList = new List<string>();

		titleStyle = GUIStyleLibrary.Instance.headline28SerifStyle;
		textStyle = GUIStyleLibrary.Instance.headline14Style;
		buttonStyle = GUIStyleLibrary.Instance.buttonStyle;
		buttonGreyedStyle = GUIStyleLibrary.Instance.buttonGreyedStyle;
		buttonInvisibleStyle = GUIStyleLibrary.Instance.buttonInvisible;
		textbox = GUIStyleLibrary.Instance.textboxStyle;

		listabilities = new List<AbilitiesPassive.AbilityPassive>();
		abilitiesPassive = new AbilitiesPassive();
		listabilities = abilitiesPassive.ListAllAbilitiesPassive();

        tooltipsbase = new Tooltips();

        followerManagementGUI = GameObject.Find("FollowerManagementGUI").GetComponent<FollowerManagementGUI>();

		passiveAbilitySelector = followerManagementGUI.passiveAbilitySelector;
		passiveAbilityHover = followerManagementGUI.passiveAbilityHover;

		vertileableLeft = followerManagementGUI.vertileableLeft;
        hortileableTop = followerManagementGUI.hortileableTop;
        vertileableRight = followerManagementGUI.vertileableRight;
        hortileableBottom = followerManagementGUI.hortileableBottom;

        background = followerManagementGUI.background;

        topleftcorner = followerManagementGUI.topleftcorner;
        botleftcorner = followerManagementGUI.botleftcorner;
        toprightcorner = followerManagementGUI.toprightcorner;
        botrightcorner = followerManagementGUI.botrightcorner;

		topLineLeft = followerManagementGUI.topLineLeft;
		topLineMiddle = followerManagementGUI.topLineMiddle;
		topLineRight = followerManagementGUI.topLineRight;
		botLineLeft = followerManagementGUI.botLineLeft;
		botLineMiddle = followerManagementGUI.botLineMiddle;
		botLineRight = followerManagementGUI.botLineRight;

	    // Positions follow Enum.GetValues order. For example, if Recruit has the lowest underlying
	    // value it maps to 0, and each higher rank gets the next integer.
	    rankOrder = new Dictionary<FollowerRank, int>();
	    var i = 0;
	    foreach (var rank in System.Enum.GetValues(typeof (FollowerRank)))
	    {
	        rankOrder.Add((FollowerRank)rank, i);
	        i++;
	    }

	}
	/// <summary>
	/// Stores the promotion data and raises parseTextAllowed, so the next Promotion-mode pass
	/// rewraps the descriptions for this follower. The sort reorders listabilities in place. Every
	/// row index, including the one later stored in lastselectedAbility and used by Accept, refers
	/// to this sorted order.
	/// </summary>
	public void SetPromotionInfo(int prmcost, FollowerRank newRank, Follower followerSelected)
	{
		promotionCost = prmcost;
		promotionRank = newRank;
		this.followerSelected = followerSelected;
		parseTextAllowed = true;

		PassiveAbilitiesComparer passiveAbilitiesComparer = new PassiveAbilitiesComparer();
		listabilities.Sort(passiveAbilitiesComparer);
	}

	/// <summary>
	/// Runs once per GUI event, so several times per frame. The whole layout is rebuilt on each
	/// call from constants and measured text sizes; only the wrapped texts and heightScroll are
	/// cached between calls.
	/// </summary>
	void OnGUI()
	{
		// The first call only fetches the language handler from the OptionsMenu object and draws
		// nothing. Drawing starts on the following call.
		if(_languageHandler == null)
		{
			_languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
			return;
		}
		// Lower GUI.depth values are drawn on top, so one below the dialog depth keeps this window
		// above dialogs.
		GUI.depth = DialogGUI.dialogGUIDepth - 1;

		GUI.skin = followerManagementGUI.guiSkin;

		if(followerManagementGUI == null)
		{
			return;
		}

		// Outside Promotion mode nothing is drawn and parseTextAllowed stays set, so the one-time
		// wrapping waits for the first pass in Promotion mode.
		if(followerManagementGUI.Mode != FollowerManagementGUI.FollowerManagementMode.Promotion)
		{
			return;
		}

		//Getting the label width information.
		int realWidth = 0;

		// realWidth ends as the widest of the four captions in the 18pt style. For example, widths
		// of 60, 110, 105 and 120 give 120, and the bonus numbers then start at contentx = 120 -
		// 10 = 110.
		ranklabel = _languageHandler.ShowTranslation("Rank: ", LanguagesSupported.en, false);
		realWidth = (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ranklabel)).x;
		meleelabel = _languageHandler.ShowTranslation("Melee Bonus: ", LanguagesSupported.en, false);
		if(realWidth < (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(meleelabel)).x)
		{
			realWidth = (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(meleelabel)).x;
		}
		rangelabel = _languageHandler.ShowTranslation("Range Bonus: ", LanguagesSupported.en, false);	
		if(realWidth < (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(rangelabel)).x)
		{
			realWidth = (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(rangelabel)).x;
		}
		defenselabel = _languageHandler.ShowTranslation("Defense Bonus: ", LanguagesSupported.en, false);	
		if(realWidth < (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(defenselabel)).x)
		{
			realWidth = (int)GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(defenselabel)).x;
		}
		
		//Dialog window size information.
		int width = 480;
		int height = 640;
		
		// The 480 by 640 window is centred on screen; on a 1920 by 1080 screen this gives xpos 720
		// and ypos 220. The outline textures are drawn just outside this rectangle.
		int xpos = (Screen.width / 2) - (width / 2);
		int ypos = (Screen.height / 2) - (height / 2);
		
		//Starting to draw the Window GUI.
		Vector2 offset = DrawTutorialWindowOutline(((Screen.width / 2) - (width / 2)), ((Screen.height / 2) - (height / 2)), width, height);

		//margin for heading
		int posY = 0;

		//header
		GUIContent promotiontitle = new GUIContent(_languageHandler.ShowTranslation("Promotion", LanguagesSupported.en, false));
		// The title is centred at x = xpos + 240 - titleWidth / 2. posY then advances by the title
		// height, so the divider sits directly under the title.
		GUI.Label(new Rect(xpos + width / 2 - titleStyle.CalcSize(promotiontitle).x / 2, ypos + posY, titleStyle.CalcSize(promotiontitle).x, titleStyle.CalcSize(promotiontitle).y), promotiontitle, titleStyle);
		posY += (int)titleStyle.CalcSize(promotiontitle).y;

		GUI.DrawTexture(new Rect(xpos, ypos + posY, 8, 8), topLineLeft);
		TileTexture(topLineMiddle,new Rect(0,0,8f,8f),new Rect(xpos + 8, ypos + posY, width -16, 8), ScaleMode.StretchToFill);		
		GUI.DrawTexture(new Rect(xpos + width - 8, ypos + posY, 8, 8), topLineRight);	
		// Title height, kept to convert window-relative heights into group coordinates for the
		// bottom bar and the buttons.
		int headerBottomPosY = posY; //for later drawing contents of texture
		// From here posY is absolute: window top, plus title height, plus 15 pixels. Because the
		// group starts there, the bottom bar, placed at height - bottomInfoBar - headerBottomPosY,
		// always lands at ypos + 603 whatever the title height.
		posY = ypos + posY + 3 * margin5 /* margin for header*/;

		// Everything up to EndGroup uses coordinates relative to this rectangle and is clipped to
		// it. The group keeps the full 640-pixel height even though it starts below the title.
		GUI.BeginGroup(new Rect(xpos, posY, width, height));

		int bonusRank = 0;
		// Turns the target rank into the key passed to the translation. Any other rank value
		// leaves the translated "Rank: " caption as the key.
		switch(promotionRank)
		{
		case FollowerRank.Lieutenant:
			ranklabel = "Lieutenant";
			break;
		case FollowerRank.ManAtArms:
			ranklabel = "ManAtArms";
			break;
		case FollowerRank.Recruit:
			ranklabel = "Recruit";
			break;
		case FollowerRank.Sergeant:
			ranklabel = "Sergeant";
			break;
		case FollowerRank.Veteran:
			ranklabel = "Veteran";
			break;
		}
		ranklabel = _languageHandler.ShowTranslation(ranklabel, LanguagesSupported.en, false);
		// Flat percentage bonus shown for all three stats. It is 5 at ManAtArms and rises by 5 per
		// rank to 20 at Lieutenant; Recruit and any other rank show 0.
		switch(promotionRank)
		{
		case FollowerRank.ManAtArms:
			bonusRank = 5;
			break;
		case FollowerRank.Veteran:
			bonusRank = 10;
			break;
		case FollowerRank.Sergeant:
			bonusRank = 15;
			break;
		case FollowerRank.Lieutenant:
			bonusRank = 20;
			break;
		}
		//margin for content of dialog window
		posY = 2 * margin5;
		GUI.Label(new Rect(GUIStyleLibrary.Instance.margin5,posY,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ranklabel)).x,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ranklabel)).y),new GUIContent(ranklabel), GUIStyleLibrary.Instance.headline18Style);
		

		// rankContentPosY and meleelabely remember the tops of the rank row and the first stat
		// row. The active ability caption and icon on the right half of the window line up with
		// them.
		int rankContentPosY = posY;

		posY += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline16Style.CalcSize(new GUIContent(ranklabel)).y;
		int meleelabely = posY;
		int contentx = realWidth - 2 * margin5;

		GUI.Label(new Rect(GUIStyleLibrary.Instance.margin5,posY,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).x,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y), new GUIContent(meleelabel), GUIStyleLibrary.Instance.headline14Style);
		// The 24pt number is bottom-aligned with the 14pt caption: its top is the caption's bottom
		// minus the number's height. For example, a caption bottom of 60 and a number height of 29
		// give 31. The 18pt " %" is bottom-aligned the same way, just right of the number.
		int posYAdd = (int)(posY + GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y - GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y);		
		GUI.Label(new Rect(contentx,posYAdd,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).x,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y), new GUIContent(bonusRank.ToString()),GUIStyleLibrary.Instance.headline24SerifStyle);
		GUI.Label(new Rect(contentx + GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).x, posY + GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y - GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).y, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).y), new GUIContent(" %"),GUIStyleLibrary.Instance.headline18Style);
		posY += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y;

		// The range and defence rows repeat the melee pattern with their numbers lowered 2 pixels.
		// The defence row draws its number without the " %" suffix.
		posYAdd = posY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(defenselabel)).y -  (int)GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y;
		GUI.Label(new Rect(GUIStyleLibrary.Instance.margin5,posY,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(rangelabel)).x,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(rangelabel)).y), new GUIContent(rangelabel), GUIStyleLibrary.Instance.headline14Style);
		GUI.Label(new Rect(contentx,posYAdd+2,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).x,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y), new GUIContent(bonusRank.ToString()),GUIStyleLibrary.Instance.headline24SerifStyle);
		GUI.Label(new Rect(contentx + GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).x, posY + GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y - GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).y, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(" %")).y), new GUIContent(" %"),GUIStyleLibrary.Instance.headline18Style);
		posY += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y;
		posYAdd = posY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(defenselabel)).y -  (int)GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y;
		GUI.Label(new Rect(GUIStyleLibrary.Instance.margin5,posY,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(defenselabel)).x,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(defenselabel)).y), new GUIContent(defenselabel), GUIStyleLibrary.Instance.headline14Style);
		GUI.Label(new Rect(contentx,posYAdd+2,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).x,GUIStyleLibrary.Instance.headline24SerifStyle.CalcSize(new GUIContent(bonusRank.ToString())).y), new GUIContent(bonusRank.ToString()),GUIStyleLibrary.Instance.headline24SerifStyle);	
		posY += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(meleelabel)).y;

		//Drawing section for description of the abilities.
		string[] tooltipText;

		// Height used whenever the description is not rewrapped on this pass.
		int height_desc = 28;
		// Civilians get no rank ability, so the right half stays empty. Their tooltipText comes
		// from the Scholar entry only to feed the scroll height loop below.
		if(followerSelected.followerType != FollowerType.Civilian)
		{
			// GetPromotionAbilityIcon logs an error and returns null when no texture matches.
			// Otherwise the icon's own pixel size sets the drawn rectangle.
			Texture PromotionAbilityIcon = GetPromotionAbilityIcon(followerSelected.followerType, promotionRank);

			// The caption is the translated "Gained" plus the translated ability name, for example
			// "Gained Quick Shot" for a Hunter reaching ManAtArms.
			string ability = (_languageHandler.ShowTranslation("Gained", LanguagesSupported.en, false)) + " " + _languageHandler.ShowTranslation(GetAbilityName(followerSelected.followerType, promotionRank), LanguagesSupported.en, false);
			GUI.Label(new Rect(width / 2 - margin5, rankContentPosY, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ability)).x, GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(ability)).y), new GUIContent(ability),GUIStyleLibrary.Instance.headline18Style);
			
			Rect position_picture = new Rect(width / 2 - margin5, meleelabely, PromotionAbilityIcon.width, PromotionAbilityIcon.height);
			GUI.DrawTexture(position_picture,PromotionAbilityIcon);
			
			// Only the last line of the tooltip text is shown. It is wrapped between the icon's
			// right edge and the window width, measured in group coordinates.
			tooltipText = tooltipsbase.GetPromotionAbilityDescription(followerSelected.followerType, promotionRank).Split('\n');
			if(parseTextAllowed)
			{
				descriptionAbility = this.ParseTextPages(tooltipText[tooltipText.Length - 1], GUIStyleLibrary.Instance.headline13Style, (int)position_picture.xMax, width, out height_desc);
				descriptionAbilityHeight = height_desc;
			}
			
			
			GUI.Label(new Rect((int)position_picture.xMax, meleelabely, GUIStyleLibrary.Instance.headline13Style.CalcSize(new GUIContent(descriptionAbility)).x, descriptionAbilityHeight), new GUIContent(descriptionAbility),GUIStyleLibrary.Instance.headline13Style);			
		}
		else
		{
			tooltipText = tooltipsbase.GetPromotionAbilityDescription(FollowerType.Scholar, promotionRank).Split('\n');
		}


		// Divider between the stat block and the ability list, drawn in group coordinates.
		GUI.DrawTexture(new Rect(0, posY, 8, 8), topLineLeft);
		TileTexture(topLineMiddle,new Rect(0,0,8f,8f),new Rect(8, posY, width -16, 8), ScaleMode.StretchToFill);		
		GUI.DrawTexture(new Rect(width - 8, posY, 8, 8), topLineRight);	
		posY += margin5;

		//padding of each of the ability in the scrollview.
		//Calculating the size of the scrollview for promotional abilities.
		if(parseTextAllowed)
		{
			// Each visible ability adds 2*5 + (10 + height of "T") + 5 + 28, the wrap height being
			// replaced by the fixed 28. With "T" 17 pixels tall, each adds 70, so 12 visible
			// abilities give 840. Hidden abilities add nothing.
			heightScroll = 0;

			if(listabilities != null)
			{
				foreach(AbilitiesPassive.AbilityPassive listability in listabilities)
				{
					//Calculating the height of the scrollview moving throughout the abilities.
					if(listability.hidden == true)
					{
						continue;
					}
					heightScroll += 2 * margin5;
					heightScroll += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("T")).y;

					string developingability = ParseTextPages(tooltipText[tooltipText.Length - 1], GUIStyleLibrary.Instance.headline14Style, 0, width, out height_desc);
					height_desc = 28;
					heightScroll += margin5 + height_desc;
				}
			}
		}


		// Horizontal inset of the scroll view: 5 + 8 = 13 pixels.
		int contentAndLabel = margin5 + margin8;
		//Rect of the scroll view.
		Rect contentrect = new Rect(contentAndLabel,posY + margin5, width - contentAndLabel - 3, height - posY - 7 * margin5 - bottomInfoBar);
		// The viewport starts 13 pixels in and 5 below the divider, is 464 wide, and ends 35 + 52
		// pixels above the group's 640-pixel height. The content area is 480 - 65 = 415 wide and
		// heightScroll tall, so the list scrolls once heightScroll exceeds the viewport.
		scrollviewposition = GUI.BeginScrollView(contentrect,scrollviewposition,new Rect(0,0,width - (5 * contentAndLabel), heightScroll));

		if(listabilities != null)
		{
			// padding is the running y of the next row inside the scroll content.
			// usablepassiveability is incremented for hidden and shown entries alike, so on each
			// row it equals j and indexes listabilities directly.
			int padding = 0;
			int usablepassiveability = 0;
			if(parseTextAllowed)
			{
				descriptionPassiveAbilityList.Clear();
				foreach(AbilitiesPassive.AbilityPassive listability in listabilities)
				{
					
					// Descriptions are looked up under "Desc" plus the ability's language key and
					// wrapped to the row width. They are built for every entry so that index j
					// matches listabilities.
					descriptionPassiveAbilityList.Add(ParseTextPages(_languageHandler.ShowTranslation("Desc"+listability.nameLanguageXML, LanguagesSupported.en, false), GUIStyleLibrary.Instance.headline14Style, contentAndLabel, width - contentAndLabel - 2 * margin5, out height_desc));
				}
			}
			int j = -1;
			foreach(AbilitiesPassive.AbilityPassive listability in listabilities)
			{
				j++;
				if(listability.hidden == true)
				{
					usablepassiveability += 1;
					continue;
				}
				int heightelement = 0;
				heightelement += 2 * margin5;
				heightelement += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent("T")).y;				
				string developingabilities = descriptionPassiveAbilityList[j];
				height_desc = 28;
				heightelement += margin5 + height_desc;
				var prevColor = GUI.color;

				//If the follower has already obtained the ability or if he has not reached the required rank, just paint
				//the color with Color.gray.
				bool blockAbility = false;
				if(followerSelected.ListPassiveAbilities != null)
				{
					// A row is blocked and greyed when the follower already owns the ability or
					// fails any of the rank, ethnicity or type checks. Blocked rows get no hover
					// or selection frame and cannot be selected.
					if(followerSelected.ListPassiveAbilities.Contains(listability.name) || !IsPrerequisiteRankAccepted(promotionRank, listability.prerequisiteRank) || !IsPrerequisiteEthnicityAccepted(followerSelected.followerEthnicity, listability.prerequisiteEthnicity) || !IsPrerequisiteTypeAccepted(followerSelected.followerType, listability.prerequisiteType, listability.ranged))
					{
						GUI.color = Color.gray;
						blockAbility = true;
					}
				}


				// The frame is centred vertically on the row. For example, a row height of 70, a
				// frame height of 40 and padding 0 give y = 35 - 20 + 2 = 17.
				Rect r = new Rect(margin5, padding + heightelement/2 - passiveAbilitySelector.height/2 + 2, passiveAbilitySelector.width, passiveAbilitySelector.height);
				bool hover = false;
				if(!blockAbility)
				{
					if(lastselectedAbility == usablepassiveability)
					{
						GUI.DrawTexture(r, passiveAbilitySelector);
					}
					else if (r.Contains(Event.current.mousePosition))
					{
						GUI.DrawTexture(r, passiveAbilityHover);
						hover = true;
					}
				}
				// Selection happens on mouse release over an unblocked row that is not already
				// selected. It lasts until Cancel, Accept or a click on another row.
				if (hover && Event.current.type == EventType.MouseUp)
				{
					lastselectedAbility = usablepassiveability;
				}

				//Ability name + prerequisites to obtain it.
				string rank = string.Empty;
				switch (listability.prerequisiteRank)
				{
				case FollowerRank.ManAtArms:
					rank = "ManAtArms";
					break;
				case FollowerRank.Veteran:
					rank = "Veteran";
					break;
				case FollowerRank.Sergeant:
					rank = "Sergeant";
					break;
				case FollowerRank.Lieutenant:
					rank = "Lieutenant";
					break;
				case FollowerRank.Recruit:
					rank = "Lieutenant";
					break;
				default:
					rank = string.Empty;
					break;
				}

				string prerequisitelabel =  !followerSelected.ListPassiveAbilities.Contains(listability.name) ? _languageHandler.ShowTranslation("Prerequisite: ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(listability.prerequisiteRank.ToString(), LanguagesSupported.en, false) : _languageHandler.ShowTranslation("You already have this ability", LanguagesSupported.en, false);
				//Prerequisites to obtain the ability based on ranking, type of follower, ethnicity and ranged or melee.
				string prerequisitefollowertype = string.Empty;
				// Maps the prerequisite type to its translation key. A type outside these cases
				// leaves the key empty.
				switch(listability.prerequisiteType)
				{
				case FollowerType.Amazon:
					prerequisitefollowertype = "Amazon";
					break;
				case FollowerType.Champion:
					prerequisitefollowertype = "Champion";
					break;
				case FollowerType.Civilian:
					prerequisitefollowertype = "Civilian";
					break;
				case FollowerType.Doctor:
					prerequisitefollowertype = "Doctor";
					break;
				case FollowerType.Hunter:
					prerequisitefollowertype = "Hunter";
					break;
				case FollowerType.None:
					prerequisitefollowertype = "None";
					break;
				case FollowerType.Player:
					prerequisitefollowertype = "Player";
					break;
				case FollowerType.Scholar:
					prerequisitefollowertype = "Scholar";
					break;
				case FollowerType.Scout:
					prerequisitefollowertype = "Scout";
					break;
				case FollowerType.Shaman:
					prerequisitefollowertype = "Shaman";
					break;
				case FollowerType.Soldier:
					prerequisitefollowertype = "Soldier";
					break;
				case FollowerType.Trapper:
					prerequisitefollowertype = "Trapper";
					break;
				case FollowerType.Warrior:
					prerequisitefollowertype = "Warrior";
					break;
				}

				// Owned abilities say so. Otherwise an ethnicity requirement (Spanish, or Tribal
				// shown as "Native") takes the place of the rank, then the type is added unless it
				// is None, then "Ranged" for ranged entries. For example, a Tribal, Hunter, ranged
				// ability reads "Prerequisite: Native, Hunter, Ranged".
				if(followerSelected.ListPassiveAbilities.Contains(listability.name))
				{
					prerequisitelabel =  _languageHandler.ShowTranslation("You already have this ability", LanguagesSupported.en, false);
				}
				else
				{
					if(listability.prerequisiteEthnicity == Ethnicity.Spanish)
					{
						prerequisitelabel =  _languageHandler.ShowTranslation("Prerequisite: ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("Spanish", LanguagesSupported.en, false);
						if(listability.prerequisiteType != FollowerType.None)
						{
							prerequisitelabel += ", " + _languageHandler.ShowTranslation(prerequisitefollowertype, LanguagesSupported.en, false);
						}
						if(listability.ranged)
						{
							prerequisitelabel += ", " + _languageHandler.ShowTranslation("Ranged", LanguagesSupported.en, false);
						}
					}
					else if(listability.prerequisiteEthnicity == Ethnicity.Tribal)
					{
						prerequisitelabel =  _languageHandler.ShowTranslation("Prerequisite: ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("Native", LanguagesSupported.en, false);
						if(listability.prerequisiteType != FollowerType.None)
						{
							prerequisitelabel += ", " + _languageHandler.ShowTranslation(prerequisitefollowertype, LanguagesSupported.en, false);
						}
						if(listability.ranged)
						{
							prerequisitelabel += ", " + _languageHandler.ShowTranslation("Ranged", LanguagesSupported.en, false);
						}
					}
					else
					{
						prerequisitelabel =  _languageHandler.ShowTranslation("Prerequisite: ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation(listability.prerequisiteRank.ToString(), LanguagesSupported.en, false);
						if(listability.prerequisiteType != FollowerType.None)
						{
							prerequisitelabel +=", " + _languageHandler.ShowTranslation(prerequisitefollowertype, LanguagesSupported.en, false);
						}
						if(listability.ranged)
						{
							prerequisitelabel += ", " + _languageHandler.ShowTranslation("Ranged", LanguagesSupported.en, false);
						}
					}
				}

				// Row layout: 10 pixels of top padding, then the translated 18pt name at x 8, with
				// the prerequisite caption on the same line.
				padding += 2 * margin5;
				GUI.Label(new Rect(margin8,padding + 2,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listability.nameLanguageXML, LanguagesSupported.en, false))).x,GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(_languageHandler.ShowTranslation(listability.nameLanguageXML, LanguagesSupported.en, false))).y), new GUIContent(_languageHandler.ShowTranslation(listability.nameLanguageXML, LanguagesSupported.en, false)),GUIStyleLibrary.Instance.headline18Style);
				//Prerequisite info are painted in color red, while in case the follower already has it, It's painted in color green. Otherwise it will be painted in color yellow.
				if(!IsPrerequisiteRankAccepted(promotionRank, listability.prerequisiteRank) || !IsPrerequisiteEthnicityAccepted(followerSelected.followerEthnicity, listability.prerequisiteEthnicity) || !IsPrerequisiteTypeAccepted(followerSelected.followerType, listability.prerequisiteType, listability.ranged))
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorRed ;
				}
				else if(followerSelected.ListPassiveAbilities.Contains(listability.name))
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorGreenLight;
				}
				else
				{
					GUI.color = GUIStyleLibrary.Instance.TextColorYellow;
				}			
				// The caption is right-aligned at x = 480 - 26 - 5 - captionWidth - library
				// margin. It is bottom-aligned with the name, whose height is measured here from
				// the ability's internal name.
				GUI.Label(new Rect(width - 2*contentAndLabel - margin5 - GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(prerequisitelabel)).x - GUIStyleLibrary.Instance.margin5, padding + 2 + GUIStyleLibrary.Instance.headline18Style.CalcSize(new GUIContent(listability.name)).y - GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(prerequisitelabel)).y ,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(prerequisitelabel)).x,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(prerequisitelabel)).y),new GUIContent(prerequisitelabel),GUIStyleLibrary.Instance.headline14Style);
				// Blocked rows keep grey for their description. Other rows return to the colour in
				// force before the row was drawn.
				if(!blockAbility)
				{
					GUI.color = prevColor;
				}
				else
				{
					GUI.color = Color.grey;
				}

				// padding advances by the caption height plus the label gap, then by 5 plus the
				// fixed 28-pixel description height. This matches the per-row sum used for
				// heightScroll whenever the caption is one line of the 14pt style.
				padding += labelsOffsetY + (int)GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(prerequisitelabel)).y;
				height_desc = 28;
				GUI.Label(new Rect(margin8,padding,GUIStyleLibrary.Instance.headline14Style.CalcSize(new GUIContent(developingabilities)).x,height_desc), new GUIContent(developingabilities),GUIStyleLibrary.Instance.headline14Style);
				padding += margin5 + height_desc;
				// The manager draws a trim line under each row at the updated padding.
				followerManagementGUI.DrawTrimLine(width - 2 * margin8, padding, DialogGUI.TrimBarDirection.Down, margin8);
				GUI.color = prevColor;
				usablepassiveability++;
			}
		}

		GUI.EndScrollView();

		//Bottom info bar
		GUI.DrawTexture(new Rect(0, height - bottomInfoBar - headerBottomPosY, 8, 8), botLineLeft);
		TileTexture(botLineMiddle,new Rect(0,0,8f,8f),new Rect( 8, height - bottomInfoBar - headerBottomPosY, width - 16, 8), ScaleMode.StretchToFill);		
		GUI.DrawTexture(new Rect(width - 8, height - bottomInfoBar - headerBottomPosY, 8, 8), botLineRight);
		
		//Describing the buttons to choose the ability to interact with.		
		Rect buttonsPosition = new Rect(width - buttonStyle.fixedWidth, height - headerBottomPosY - bottomInfoBar/2 - (buttonStyle.fixedHeight / 2), buttonStyle.fixedWidth, buttonStyle.fixedHeight);
		// Cancel plays the click sound if the HUD object has an AudioSource. It then clears the
		// selection and returns the manager to Normal mode without changing the follower or the
		// player's experience.
		if(GUI.Button(buttonsPosition, _languageHandler.ShowTranslation("Cancel", LanguagesSupported.en, false), buttonStyle))
		{
			if(GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonClick);
			}
			lastselectedAbility = -1;
			followerManagementGUI.SwitchMode(FollowerManagementGUI.FollowerManagementMode.Normal);
        }

		// With nothing selected, Accept is drawn in the greyed style and its click result is
		// discarded. Its x is Cancel's left edge, minus the normal button background width, minus
		// 5.
		if(lastselectedAbility == -1)
		{
			GUI.Button(new Rect(buttonsPosition.xMin - buttonStyle.normal.background.width - 5, buttonsPosition.yMin, buttonsPosition.width, buttonsPosition.height), _languageHandler.ShowTranslation("Accept", LanguagesSupported.en, false), GUIStyleLibrary.Instance.buttonGreyedStyle);
		}
		else if(GUI.Button(new Rect(buttonsPosition.xMin - buttonStyle.normal.background.width - 5, buttonsPosition.yMin, buttonsPosition.width, buttonsPosition.height), _languageHandler.ShowTranslation("Accept", LanguagesSupported.en, false), buttonStyle) || (Event.current.type == EventType.KeyDown && Event.current.keyCode == KeyCode.Return))
        {
			// Reached by a click, or by a Return key-down, while an ability is selected.
			// lastselectedAbility indexes listabilities directly, as set in the row loop.
			if(GameObject.FindGameObjectWithTag("HUD").audio != null)
			{
				GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(GUIStyleLibrary.Instance.soundButtonPromote);
			}

			
			// Applies the promotion in order: append the selected ability name, refresh the weapon
			// list, take the cost from the player's experience, set the new rank, then clear the
			// selection so the next promotion starts with none.
			followerSelected.ListPassiveAbilities.Add(listabilities[lastselectedAbility].name);

            followerManagementGUI.UpdateWeaponList();
			PlayerInfo.instance.experienceAvailable -= promotionCost;

			followerSelected.followerRank = promotionRank;
			lastselectedAbility = -1;

			// Recruit has no case here, so a promotion to Recruit shows no message and raises no
			// sheen flag.
			switch(promotionRank)
			{
			case FollowerRank.ManAtArms:
				PlayerMessage.Instance.ShowMessage(followerSelected.GetFullName() + _languageHandler.ShowTranslation(" has been promoted to ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("ManAtArms", LanguagesSupported.en, false));
				followerManagementGUI.PromotionSheenManAtArms = true;
				break;
			case FollowerRank.Veteran:
				PlayerMessage.Instance.ShowMessage(followerSelected.GetFullName() + _languageHandler.ShowTranslation(" has been promoted to ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("Veteran", LanguagesSupported.en, false));
				followerManagementGUI.PromotionSheenVeteran = true;
				break;
			case FollowerRank.Sergeant:
				PlayerMessage.Instance.ShowMessage(followerSelected.GetFullName() + _languageHandler.ShowTranslation(" has been promoted to ", LanguagesSupported.en, false) +  _languageHandler.ShowTranslation("Sergeant", LanguagesSupported.en, false));
				followerManagementGUI.PromotionSheenSergeant = true;
				break;
			case FollowerRank.Lieutenant:
				PlayerMessage.Instance.ShowMessage(followerSelected.GetFullName() + _languageHandler.ShowTranslation(" has been promoted to ", LanguagesSupported.en, false) + _languageHandler.ShowTranslation("Lieutenant", LanguagesSupported.en, false));
				followerManagementGUI.PromotionSheenLieutenant = true;
				break;
			}
            // Every promotion grants 3 skill points. Morale is then updated for the new rank, and
            // switching to Normal mode stops further drawing here.
            followerSelected.AvailableSkillPoints += 3;
            followerManagementGUI.PromotionMorale(promotionRank, followerSelected);
			followerManagementGUI.SwitchMode(FollowerManagementGUI.FollowerManagementMode.Normal);
        }

		GUI.EndGroup();

		// Cleared only after a complete Promotion-mode pass, so every cached text and height was
		// filled on that pass.
		if(parseTextAllowed)
		{
			parseTextAllowed = false;
		}
		
		
	}

	/// <summary>
	/// True when the target rank's position is at or above the required rank's position; an equal
	/// rank passes. For example, promoting to Veteran meets a ManAtArms prerequisite whenever
	/// ManAtArms has the smaller position.
	/// </summary>
	private bool IsPrerequisiteRankAccepted(FollowerRank follRank, FollowerRank abilityRank)
	{
	    if (rankOrder[follRank] >= rankOrder[abilityRank])
	    {
	        return true;
	    }

	    return false;
	}

	//Method that checks the compatibility between the ethnicity prerequisite required
	//and the ethnicity of the follower.
	private bool IsPrerequisiteEthnicityAccepted(Ethnicity follEthnicity, Ethnicity abilityEthnicity)
	{
		// A None requirement accepts every follower. Tribal accepts Tribal and None followers,
		// Spanish accepts only Spanish followers, and any other requirement rejects.
		if(abilityEthnicity == Ethnicity.None)
		{
			return true;
		}
		else if(abilityEthnicity == Ethnicity.Tribal || abilityEthnicity == Ethnicity.None)
		{
			if(follEthnicity == Ethnicity.Tribal || follEthnicity == Ethnicity.None)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else if(abilityEthnicity == Ethnicity.Spanish)
		{
			if(follEthnicity == Ethnicity.Spanish)
			{
				return true;
			}
			else
			{
				return false;
			}
		}
		else
		{
			return false;
		}
	}

	//Method that checks the prerequisites from the ability to grant.
	//Both for melee and for ranged (not possible to obtain ranged ones for melee followers and vice versa).
	private bool IsPrerequisiteTypeAccepted(FollowerType follType, FollowerType abilityType, bool ranged)
	{
		// The type matches when the ability has no type requirement or the same type as the
		// follower. A ranged ability also needs the selected follower's RangedAccuracy above 0;
		// this is read from the field, not from a parameter, so SetPromotionInfo must already have
		// run.
		if(abilityType == FollowerType.None || abilityType == follType)
		{
			if(!ranged)
			{
				return true;
			}
			else
			{
				if(followerSelected.RangedAccuracy > 0)
				{
					return true;
				}
				return false;
			}
		}
		else
		{
			return false;
		}
	}
	
	//Method to parse text inside a Vector2 area.
	private string ParseTextPages(string text, GUIStyle font, int initialX, int finalX, out int height)
	{
		// Greedy word wrap. Words are appended with a trailing space, and when the current line
		// plus a space plus the next word would be wider than finalX - initialX, the line is
		// closed with a newline. For example, with a 100-pixel span, "aa bb cc" where "aa bb  cc"
		// measures 110 gives "aa bb \ncc " and two lines. A first word wider than the span closes
		// an empty line before it.
		string result = string.Empty; 
		string returnString = string.Empty;
		
		int numberofLines = 1;
		
		string[] words = text.Split(' ');
		for(int it = 0; it < words.Length; it++)
		{
			if(font.CalcSize(new GUIContent(result + " " + words[it])).x > (finalX - initialX))
			{
				returnString += result + '\n';
				numberofLines+=1;
				result = string.Empty;
			}
			result += words[it] + ' ';
		}
		// Height is the line count times the height of "Text" in the font, for example 2 × 17 =
		// 34.
		height = numberofLines * (int)font.CalcSize(new GUIContent("Text")).y;
		return returnString + result;
	}
	
	//Method to draw a window outline with special GUI textures.
	public Vector2 DrawTutorialWindowOutline(int xpos, int ypos, int width, int height)
	{	
        // The background fills the rectangle, and the corners and edges are drawn outside it, so
        // the visible window extends texturesize pixels beyond each side. The returned size is the
        // window size less one tile.
        GUI.DrawTexture(new Rect(xpos , ypos ,width ,height ), background);

        GUI.DrawTexture(new Rect(xpos - texturesize, ypos - texturesize, texturesize, texturesize), topleftcorner);
        GUI.DrawTexture(new Rect(xpos - texturesize, ypos + height, texturesize, texturesize), botleftcorner);
        GUI.DrawTexture(new Rect(xpos + width, ypos - texturesize, texturesize, texturesize), toprightcorner);
        GUI.DrawTexture(new Rect(xpos + width, ypos + height, texturesize, texturesize), botrightcorner);

        TileTexture(hortileableTop, new Rect(0f, 0f, 1f, (float)texturesize), new Rect((int)(xpos), (int)(ypos - texturesize), width, texturesize), ScaleMode.StretchToFill);
        TileTexture(vertileableLeft, new Rect(0f, 0f, (float)texturesize, 1f), new Rect((int)(xpos - texturesize), (int)(ypos), texturesize, height), ScaleMode.StretchToFill);
        TileTexture(hortileableBottom, new Rect(0f, 0f, 1f, (float)texturesize), new Rect((int)(xpos), (int)(ypos + height), width, texturesize), ScaleMode.StretchToFill);
        TileTexture(vertileableRight, new Rect(0f, 0f, (float)texturesize, 1f), new Rect((int)(xpos + width), (int)(ypos), texturesize, height), ScaleMode.StretchToFill);

        return new Vector2(width - texturesize, height - texturesize);
	}
	
	private void TileTexture(Texture texture, Rect tile, Rect areaToFill, ScaleMode scaleMode)
	{
		// Draws the texture once across the whole area with the given scale mode.
		GUI.DrawTexture(areaToFill, texture, scaleMode);
	}

	//Get name of ability promotion.
	private string GetAbilityName(FollowerType type, FollowerRank rank)
	{
		// Lieutenant and Sergeant give the same ability for every follower type. Other ranks are
		// looked up per type for Recruit, ManAtArms and Veteran, so a Trapper reaching Veteran
		// gets "Hailstorm". Any unmatched pair, Civilian included, reaches the final return with
		// an empty name.
		string displayname = string.Empty;
		if(rank == FollowerRank.Lieutenant)
		{
			return "Rally";
		}
		else if(rank == FollowerRank.Sergeant)
			//Special ability for all followers
		{
			return "Smoke Bomb";
		}
		else
		{
			switch(type)
			{
			case FollowerType.Soldier:
				if(rank == FollowerRank.Recruit)
				{
					return "Flawless Defence";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Stun";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Guard";
				}
				break;
			case FollowerType.Hunter:
				if(rank == FollowerRank.Recruit)
				{
					return "Rebuke";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Quick Shot";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Aimed Shot";
				}
				break;
			case FollowerType.Scout:
				if(rank == FollowerRank.Recruit)
				{
					return "Feint";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Sneak";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Throwing Knife";
				}
				break;
			case FollowerType.Doctor:
				if(rank == FollowerRank.Recruit)
				{
					return "Restore";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Cure";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Revive";
				}
				break;
			case FollowerType.Scholar:
				if(rank == FollowerRank.Recruit)
				{
					return "Logistics";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Coordinate Attack";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Distraction";
				}
				break;
			case FollowerType.Champion:
				if(rank == FollowerRank.Recruit)
				{
					return "Stun";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Charge";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Swipe";
				}
				break;
			case FollowerType.Warrior:
				if(rank == FollowerRank.Recruit)
				{
					return "Sneak";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Taunt";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Anticipate Opening";
				}
				break;
			case FollowerType.Trapper:
				if(rank == FollowerRank.Recruit)
				{
					return "Quick Shot";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Poison Sting";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Hailstorm";
				}
				break;
			case FollowerType.Shaman:
				if(rank == FollowerRank.Recruit)
				{
					return "Restore";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Curse";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Terrify";
				}
				break;
			case FollowerType.Amazon:
				if(rank == FollowerRank.Recruit)
				{
					return "Acrobatic Strike";
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					return "Poison Sting";
				}
				else if(rank == FollowerRank.Veteran)
				{
					return "Deft Strike";
				}
				break;
			}
		}
		
		return displayname.Replace("[HOTKEY]", "-");
	}
	
	//Method that returns the ability Promotion Icon from GUIStyleLibrary to add it to the main GUI Promotion proc description.
	private Texture GetPromotionAbilityIcon(FollowerType type, FollowerRank rank)
	{
		// Uses the same type and rank mapping as GetAbilityName, but returns the matching texture
		// asset from GUIStyleLibrary.
		string displayname = string.Empty;
		UnityEngine.Object prefab = null;
		if(rank == FollowerRank.Lieutenant)
		{
			displayname = "AbilityRally";
			prefab = GUIStyleLibrary.Instance.AbilityRally;
		}
		else if(rank == FollowerRank.Sergeant)
			//Special ability for all followers
		{
			displayname = "AbilitySmokeBomb";
			prefab = GUIStyleLibrary.Instance.AbilitySmokeBomb;
		}
		else
		{
			switch(type)
			{
			case FollowerType.Soldier:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityFlawlessDefence";
					prefab = GUIStyleLibrary.Instance.AbilityFlawlessDefence;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityStun";
					prefab = GUIStyleLibrary.Instance.AbilityStun;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityGuard";
					prefab = GUIStyleLibrary.Instance.AbilityGuard;
				}
				break;
			case FollowerType.Hunter:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityRebuke";
					prefab = GUIStyleLibrary.Instance.AbilityRebuke;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityQuickShot";
					prefab = GUIStyleLibrary.Instance.AbilityQuickShot;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityAimedShot";
					prefab = GUIStyleLibrary.Instance.AbilityAimedShot;
				}
				break;
			case FollowerType.Scout:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityFeint";
					prefab = GUIStyleLibrary.Instance.AbilityFeint;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilitySneak";
					prefab = GUIStyleLibrary.Instance.AbilitySneak;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityThrowingKnife";
					prefab = GUIStyleLibrary.Instance.AbilityThrowingKnife;
				}
				break;
			case FollowerType.Doctor:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityRestore";
					prefab = GUIStyleLibrary.Instance.AbilityRestore;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityCure";
					prefab = GUIStyleLibrary.Instance.AbilityCure;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityRevive";
					prefab = GUIStyleLibrary.Instance.AbilityRevive;
				}
				break;
			case FollowerType.Scholar:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityLogistics";
					prefab = GUIStyleLibrary.Instance.AbilityLogistics;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityCoordinateAttack";
					prefab = GUIStyleLibrary.Instance.AbilityCoordinateAttack;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityDistraction";
					prefab = GUIStyleLibrary.Instance.AbilityDistraction;
				}
				break;
			case FollowerType.Champion:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityStun";
					prefab = GUIStyleLibrary.Instance.AbilityStun;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityCharge";
					prefab = GUIStyleLibrary.Instance.AbilityCharge;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilitySwipe";
					prefab = GUIStyleLibrary.Instance.AbilitySwipe;
				}
				break;
			case FollowerType.Warrior:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilitySneak";
					prefab = GUIStyleLibrary.Instance.AbilitySneak;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityTaunt";
					prefab = GUIStyleLibrary.Instance.AbilityTaunt;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityAnticipateOpening";
					prefab = GUIStyleLibrary.Instance.AbilityAnticipateOpening;
				}
				break;
			case FollowerType.Trapper:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityQuickShot";
					prefab = GUIStyleLibrary.Instance.AbilityQuickShot;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityPoisonSting";
					prefab = GUIStyleLibrary.Instance.AbilityPoisonSting;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityHailstorm";
					prefab = GUIStyleLibrary.Instance.AbilityHailstorm;
				}
				break;
			case FollowerType.Shaman:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityRestore";
					prefab = GUIStyleLibrary.Instance.AbilityRestore;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityCurse";
					prefab = GUIStyleLibrary.Instance.AbilityCurse;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityTerrify";
					prefab = GUIStyleLibrary.Instance.AbilityTerrify;
				}
				break;
			case FollowerType.Amazon:
				if(rank == FollowerRank.Recruit)
				{
					displayname = "AbilityAcrobaticStrike";
					prefab = GUIStyleLibrary.Instance.AbilityAcrobaticStrike;
				}
				else if(rank == FollowerRank.ManAtArms)
				{
					displayname = "AbilityPoisonSting";
					prefab = GUIStyleLibrary.Instance.AbilityPoisonSting;
				}
				else if(rank == FollowerRank.Veteran)
				{
					displayname = "AbilityDeftStrike";
					prefab = GUIStyleLibrary.Instance.AbilityDeftStrike;
				}
				break;
			}
		}
		// An unmatched pair leaves prefab null, and an asset that is not a Texture is rejected;
		// both log an error and return null.
		if(prefab != null)
		{
			if(prefab is Texture)
			{
				return (Texture)prefab;
			}
			else
			{
				Debug.LogError("Loaded object is not a texture!");
				return null;
			}
		}
		else
		{
			Debug.LogError( "Loaded object is null!");
			return null;
		}
	}
}
