/*
 * Draws the inventory as a two-page dialog with Unity's immediate-mode GUI and lets the player
 * move item stacks between the equipped and stored lists held by PlayerInfo. Start caches scene
 * components and copies trim textures and layout values from the scene's DialogGUI. OnGUI then
 * runs on every GUI event: it lays out the left page (three equipped slots above a four-column
 * stored grid) and the right page (resource and material counts). Every hover check overwrites
 * tooltiptext, which is cleared at the top of OnGUI and drawn once at the end. List changes from
 * clicks are applied only after each loop finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Uses layout members it does not declare, such as marginleft5, margintop5, iconItemWidth, the
/// trim textures and dialogGUIDepth. The public fields here only add inventory textures and
/// spacings set in the inspector.
/// </summary>
public class InventoryGUI : DialogGUI {

	/// <summary>
	/// Each resource icon is drawn at its own pixel size, and that same rectangle is the hover area
	/// for its tooltip, so changing a texture's size moves both.
	/// </summary>
	public Texture iconValuables;
    public Texture iconRations;
    public Texture iconMedicine;
    public Texture iconEquipment;
    public Texture iconWood;
    public Texture iconMetal;
    public Texture iconRope;
    public Texture iconOil;
    public Texture iconMeat;
    public Texture iconHerbs;
    /// <summary>
    /// Frame drawn behind each of the three equipped slots; its width and height set the slot size,
    /// and equipped item icons are centred inside it.
    /// </summary>
    public Texture iconContainer;
    /// <summary>
    /// Background for the stored-items grid, drawn at the texture's own size.
    /// </summary>
    public Texture inventoryGrid;

    /// <summary>
    /// Button style that every item icon shares; its normal, hover and active backgrounds are
    /// reassigned just before each item's button is drawn.
    /// </summary>
    private GUIStyle itemIconStyle;
    private AudioClip soundInventoryItemEquip;
    private AudioClip soundInventoryItemUnequip;

    private Tooltips tooltipsbase;
    private PlayerMessage playerMessage;

	/// <summary>
	/// Vertical spacing in pixels between the header trim, the equipped slots and the trim lines
	/// below them.
	/// </summary>
	public int marginTitleTrim = 10;
	public int marginItemsEquipped = 10;
	public int marginResources = 10;

	public int offsetResourceNames = 5;

	/// <summary>
	/// Names and counts start this many pixels right of each resource column's left edge, so an
	/// icon wider than this value overlaps its text.
	/// </summary>
	public int marginResourcesLeft = 75;
	public int offsetResourceDescriptions = 10;

	/// <summary>
	/// These sizes centre the stored grid horizontally and define its hover rectangle. The drawn
	/// texture uses its own width and height, so the two agree only when these match the texture.
	/// </summary>
	public int inventoryGridWidth = 338;
	public int inventoryGridHeight = 338;

	/// <summary>
	/// Insets in pixels of a stack-count label from the bottom-right corner of its item icon.
	/// </summary>
	public int stackSizeOffsetX = 6;
	public int stackSizeOffsetY = 3;

	/// <summary>
	/// Tooltip text for the current GUI event; the last hovered element that sets it wins.
	/// </summary>
	private string tooltiptext = string.Empty;

    /// <summary>
    /// Items per row in the stored grid; a new row begins whenever the item index is a nonzero
    /// multiple of maxcol.
    /// </summary>
    private int maxcol = 4;
    private int maxrow = 4;


    /// <summary>
    /// Clears the inherited tooltip and scroll state so the dialog opens without leftover values.
    /// </summary>
    void Awake () {

    	tooltipsaved = string.Empty;
        scrollviewposition = Vector2.zero;

    }


	// Use this for initialization
	void Start () {

        // Start runs once before the first OnGUI. Each GameObject.Find below needs its named
        // object in the scene, because GetComponent is called on the result without a null check.
        tooltipsbase = new Tooltips();

        // Layout values and trim textures are copied from the scene's DialogGUI further down, so
        // this dialog matches it in size and framing.
        DialogGUI foreground = GameObject.Find("DialogGUI").GetComponent<DialogGUI>();

        tooltipsystem = GameObject.Find("TooltipSystem").GetComponent<TooltipSystem>();

        // Uses the camera tagged MainCamera when one exists; otherwise it looks up an object named
        // "Camera".
        if (GameObject.FindGameObjectWithTag("MainCamera") != null) camera = GameObject.FindGameObjectWithTag("MainCamera");
        else camera = GameObject.Find ("Camera");

        soundButtonClick = GUIStyleLibrary.Instance.soundButtonClick;
        soundInventoryItemEquip = GUIStyleLibrary.Instance.soundInventoryItemEquip;
        soundInventoryItemUnequip = GUIStyleLibrary.Instance.soundInventoryItemUnequip;

        guidrawer = GameObject.Find("GUIDrawer").GetComponent<GUIDrawer>();

        playerMessage = GameObject.Find("PlayerMessage").GetComponent<PlayerMessage>();

        buttonGUIstyle = foreground.buttonGUIstyle;

        // Fixed 64 by 64 size; with fixedWidth and fixedHeight set, the style draws at that size
        // whatever width and height the button rect passes.
        itemIconStyle = new GUIStyle();
        itemIconStyle.fixedWidth = 64;
        itemIconStyle.fixedHeight = 64;
        
        // heightfromtop is a fraction of Screen.height; it is copied once here, and Update keeps
        // it clamped.
        heightpercentage = foreground.heightpercentage;
        heightfromtop = foreground.heightfromtop;

        trimBottomMiddle = foreground.trimBottomMiddle;
        trimBottomLeft = foreground.trimBottomLeft;
        trimBottomRight = foreground.trimBottomRight;
        trimTopMiddle = foreground.trimTopMiddle;
        trimTopRight = foreground.trimTopRight;
        trimTopLeft = foreground.trimTopLeft;

        texturesize = foreground.texturesize;
        centertexturesize = foreground.centertexturesize;

        ratioHeight = foreground.ratioHeight;
        ratioWidth = foreground.ratioWidth;

	}
	
	// Update is called once per frame
	void Update () {

		// Both values are fractions of the screen height, so they are held in the range 0 to 1;
		// heightfromtop is multiplied by Screen.height in OnGUI.
		heightpercentage = Mathf.Clamp(heightpercentage, 0, 1);
		heightfromtop = Mathf.Clamp(heightfromtop, 0, 1);

	}

	
	void OnGUI () {

		// The language handler and PlayerInfo are looked up on first use and then kept, so the
		// Find calls run once rather than on every GUI event.
		if(_languageHandler == null)
        {
           _languageHandler = GameObject.Find("OptionsMenu").GetComponent<LanguageHandler>();
        }

        // Sets the draw order of this script's GUI relative to other OnGUI scripts; lower depth
        // values are drawn on top.
        GUI.depth = dialogGUIDepth;

        // Cleared on each GUI event so a tooltip disappears once the mouse leaves every element
        // that sets one.
        tooltiptext = string.Empty;

        if (_playerInfo == null)
        {
            _playerInfo = GameObject.Find("PlayerInfo").GetComponent<PlayerInfo>();
        }

        GUIStyle headline28Style = GUIStyleLibrary.Instance.headline28Style;
        GUIStyle headline36SerifStyle = GUIStyleLibrary.Instance.headline36SerifStyle;
        GUIStyle headline24SerifStyle = GUIStyleLibrary.Instance.headline24SerifStyle;
        GUIStyle headline18Style = GUIStyleLibrary.Instance.headline18Style;

        // Window width and height come from GUIDrawer; each page takes half of the width and the
        // full height.
        Vector2 displayWindow = guidrawer.DisplayWindow(true);
        int width =(int)displayWindow.x;
        int height = (int)displayWindow.y;

        int leftPageWidth = width / 2;

        int leftPageHeight = height;

        // Left page offsets
        int marginLeftPage_left = Screen.width/2 - width/2 + marginleft5;
        int marginLeftPageItemsEquipped_top = (int)(Screen.height*heightfromtop)+texturesize+margintop5;
        int marginLeftPageHeader_top = (int)(Screen.height*heightfromtop)+texturesize+margintop5;

        // Inside this group all coordinates are relative to the left page's top-left corner, which
        // is why later rects start near zero.
        GUI.BeginGroup(new Rect(0, 0, leftPageWidth, leftPageHeight));

        GUIContent page1Header1 = new GUIContent(_languageHandler.ShowTranslation("Inventory", LanguagesSupported.en, false));
        GUI.Label(new Rect(marginleft5, margintop5, headline28Style.CalcSize( page1Header1 ).x, headline28Style.CalcSize( page1Header1 ).y), page1Header1, headline28Style);

        // Header height sets where the upper trim line goes; the equipped-items header is placed
        // below that line.
        int inventoryHeaderHeight = margintop5 + (int)headline28Style.CalcSize(page1Header1).y;

        DrawTrimLine(leftPageWidth, inventoryHeaderHeight, DialogGUI.TrimBarDirection.Up, 5);
        

        GUIContent page1header2 = new GUIContent(_languageHandler.ShowTranslation("Equipped Items", LanguagesSupported.en, false));

        // Centres the label on the page: x = leftPageWidth/2 − marginleft5 − labelWidth/2. With a
        // 600-pixel page, margin 5 and a 120-pixel label, x = 300 − 5 − 60 = 235.
        Rect headerEquippedItemsPos = new Rect(leftPageWidth/2 - marginleft5 - headline24SerifStyle.CalcSize(page1header2).x/2, inventoryHeaderHeight + trimBottomLeft.height + marginItemsEquipped, headline24SerifStyle.CalcSize(page1header2).x, headline24SerifStyle.CalcSize(page1header2).y);
        GUI.Label(headerEquippedItemsPos, page1header2, headline24SerifStyle);

        // The three slots are centred at 25%, 50% and 75% of the page width, shifted left by
        // marginleft5. For a 600-pixel page, a 100-pixel frame and margin 5, the first slot's x is
        // 150 − 50 − 5 = 95.
        Rect iconEquipped1Pos = new Rect((float)(leftPageWidth * .25 - iconContainer.width / 2 - marginleft5), headerEquippedItemsPos.yMax + marginItemsEquipped, iconContainer.width, iconContainer.height);
        Rect iconEquipped2Pos = new Rect((float)(leftPageWidth * .5 - iconContainer.width / 2 - marginleft5), headerEquippedItemsPos.yMax + marginItemsEquipped, iconContainer.width, iconContainer.height);
        Rect iconEquipped3Pos = new Rect((float)(leftPageWidth * .75 - iconContainer.width / 2 - marginleft5), headerEquippedItemsPos.yMax + marginItemsEquipped, iconContainer.width, iconContainer.height);

        GUI.DrawTexture(iconEquipped1Pos, iconContainer);
        GUI.DrawTexture(iconEquipped2Pos, iconContainer);
        GUI.DrawTexture(iconEquipped3Pos, iconContainer);

        // General slot tooltip. An item hovered in a slot overwrites it later in the loop because
        // that check comes after.
        if (iconEquipped1Pos.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryEquipped", LanguagesSupported.en, false);
        }

        if (iconEquipped2Pos.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryEquipped", LanguagesSupported.en, false);
        }

        if (iconEquipped3Pos.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryEquipped", LanguagesSupported.en, false);
        }

        // Only x and y of these rects are used: each one centres an item icon inside a slot frame
        // and shifts it 2 pixels up. The list has exactly three entries, so itemsEquippedList must
        // hold no more than three stacks, and equipping enforces that.
        List<Rect> equipPositionRects = new List<Rect>();
        equipPositionRects.Add(new Rect(iconEquipped1Pos.center.x - iconItemWidth / 2, iconEquipped1Pos.center.y - iconItemHeight / 2 - 2, 0, 0));
        equipPositionRects.Add(new Rect(iconEquipped2Pos.center.x - iconItemWidth / 2, iconEquipped2Pos.center.y - iconItemHeight / 2 - 2, 0, 0));
        equipPositionRects.Add(new Rect(iconEquipped3Pos.center.x - iconItemWidth / 2, iconEquipped3Pos.center.y - iconItemHeight / 2 - 2, 0, 0));

        // Holds the stack clicked during the loop; it is removed after the loop so indices stay
        // valid while the list is still being walked.
        InventoryItemStack itemRemove = null;

        // Slot i shows itemsEquippedList[i], so items fill the slots in list order from left to
        // right.
        for (int i = 0; i < _playerInfo.itemsEquippedList.Count; i++)
        {
            itemIconStyle.normal.background = _playerInfo.itemsEquippedList[i].Item.iconNormal;
            itemIconStyle.hover.background = _playerInfo.itemsEquippedList[i].Item.iconHover;
            itemIconStyle.active.background = _playerInfo.itemsEquippedList[i].Item.iconNormal;

            Rect equipposition = new Rect(equipPositionRects[i].x, equipPositionRects[i].y, iconItemWidth, iconItemHeight);

            // A click unequips the stack: it is appended to the end of the stored list now, and
            // dropped from the equipped list after the loop.
            if (GUI.Button(equipposition, new GUIContent(), itemIconStyle))
            {
                // Needs an object tagged HUD; its AudioSource is optional, and the sound is
                // skipped when there is none.
                if (GameObject.FindGameObjectWithTag("HUD").audio != null) GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundInventoryItemUnequip);

                _playerInfo.itemsInventoryList.Add(_playerInfo.itemsEquippedList[i]);

                itemRemove = _playerInfo.itemsEquippedList[i];
            }

            // Because this check comes after the slot-frame checks, an item's own tooltip replaces
            // the general slot text.
            if (equipposition.Contains(Event.current.mousePosition))
            {
                tooltiptext = _languageHandler.ShowTranslation(_playerInfo.itemsEquippedList[i].Item.tooltipkey, LanguagesSupported.en, false);
                // Removes the hotkey note and the "[Stack] " marker, then fills plural markers
                // from the stack size. A stack of 3 turns "[s]" into "s", and a stack of 1 turns
                // it into an empty string.
                tooltiptext = tooltiptext.Replace(" [HOTKEY] "+_languageHandler.ShowTranslation("Free action", LanguagesSupported.en, false), string.Empty);
                tooltiptext = tooltiptext.Replace("[Stack] ",string.Empty);
                tooltiptext = tooltiptext.Replace("[s]",_playerInfo.itemsEquippedList[i].stackSize>1?"s":string.Empty);
                tooltiptext = tooltiptext.Replace("[es]",_playerInfo.itemsEquippedList[i].stackSize>1?"es":string.Empty);
            }

            // Counts are shown only for stacks larger than one.
            if (_playerInfo.itemsEquippedList[i].stackSize > 1)
            {
                GUIContent stackSize = new GUIContent( _playerInfo.itemsEquippedList[i].stackSize.ToString() );

                // Right-aligns the count inside the icon, inset by the stack offsets. With a
                // 64-pixel icon, a 14-pixel-wide label and stackSizeOffsetX of 6, the label starts
                // 64 − 14 − 6 = 44 pixels from the icon's left edge.
                DrawOutline(
                    new Rect(equipPositionRects[i].x + iconItemWidth - headline18Style.CalcSize(stackSize).x - stackSizeOffsetX, equipPositionRects[i].y + iconItemHeight - headline18Style.CalcSize(stackSize).y - stackSizeOffsetY, headline18Style.CalcSize(stackSize).x, headline18Style.CalcSize(stackSize).y),
                    stackSize,
                    headline18Style,
                    Color.black);
            }
        }

        // At most one stack moves per event, since itemRemove keeps only the last click.
        if (itemRemove != null)
        {
            _playerInfo.itemsEquippedList.Remove(itemRemove);
        }


        DrawTrimLine(leftPageWidth, (int)iconEquipped1Pos.yMax + marginItemsEquipped, DialogGUI.TrimBarDirection.Down, 5);

        // Top of the space left for the stored grid: just below the lower trim line under the
        // equipped slots.
        int inventorygrid_top = (int)iconEquipped1Pos.yMax + marginItemsEquipped + trimBottomLeft.height;
        // Centres the grid vertically between inventorygrid_top and the page bottom. With a
        // 700-pixel page, a top of 300 and a 338-pixel grid, y = 700 − 200 − 169 = 331.
        Rect inventoryGrid1Pos = new Rect(leftPageWidth/2 - marginleft5 - inventoryGridWidth/2, leftPageHeight - (leftPageHeight - inventorygrid_top)/2 - inventoryGridHeight/2, inventoryGrid.width, inventoryGrid.height);

        GUI.DrawTexture(inventoryGrid1Pos, inventoryGrid);

        // Hover area for the whole grid; item tooltips set later in the loop take precedence over
        // it.
        if (new Rect(leftPageWidth/2 - marginleft5 - inventoryGridWidth/2, leftPageHeight - (leftPageHeight - inventorygrid_top)/2 - inventoryGridHeight/2, inventoryGridWidth, inventoryGridHeight).Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryMain", LanguagesSupported.en, false);
        }

        GUIContent page1header3 = new GUIContent(_languageHandler.ShowTranslation("Stored Items", LanguagesSupported.en, false));

        // The "Stored Items" header sits directly above the grid: its y is the grid's top minus
        // the label height and marginItemsEquipped.
        Rect headerStoredItemsPos = new Rect(leftPageWidth/2 - marginleft5 - headline24SerifStyle.CalcSize(page1header3).x/2, (int)inventoryGrid1Pos.yMin -  headline24SerifStyle.CalcSize(page1header3).y - marginItemsEquipped, headline24SerifStyle.CalcSize(page1header3).x, headline24SerifStyle.CalcSize(page1header3).y);
        GUI.Label(headerStoredItemsPos, page1header3, headline24SerifStyle);

        // The removal marker is reused for the stored list, where the same deferred removal
        // applies.
        itemRemove = null;

        // Top-left of the first grid cell, offset from the grid texture's corner; every later cell
        // is placed relative to it.
        int such_centerx = (int)inventoryGrid1Pos.x+25;
        int such_centery = (int)inventoryGrid1Pos.y+23;

        int offsetX = 0;
        int offsetY = 0;

        int c = 0;

        int cmod = 0;

        foreach (InventoryItemStack item in _playerInfo.itemsInventoryList)
        {
            // Column and row come from the index c. For c = 5 with maxcol 4, cmod is 1: x has been
            // reset at c = 4 and advanced once by iconItemWidth + 32, and y has grown by one row
            // of iconItemHeight + 32.
            cmod = c % maxcol;

            if( cmod > 0 && c > 0)
            {
                offsetX += iconItemWidth + 32;
            }
            else
            {
                offsetX = such_centerx;
            }

            // Advances one row at the start of each new row after the first one.
            if( (c % maxcol) == 0 && c > 0)
            {
                offsetY += iconItemHeight + 32;
            }

            itemIconStyle.normal.background = item.Item.iconNormal;
            itemIconStyle.hover.background = item.Item.iconHover;
            itemIconStyle.active.background = item.Item.iconNormal;

            bool isCannonDraw = false;

            Rect itempos = new Rect(offsetX, (such_centery+offsetY), iconItemWidth, iconItemHeight);

            // While the flag "CannonBroken" in GamePlay's FunctionDict equals 1, cannonballs are
            // drawn as a grey texture rather than a button, so they cannot be equipped, and they
            // show an explanatory tooltip instead.
            if (item.Item.type == InventoryItemType.Cannonball && GamePlay.instance.FunctionDict.ContainsKey("CannonBroken") && GamePlay.instance.FunctionDict["CannonBroken"] == 1)
            {
                isCannonDraw = true;
                GUI.DrawTexture(new Rect(offsetX, (such_centery+offsetY), item.Item.iconGrey.width, item.Item.iconGrey.height), item.Item.iconGrey);

                if (itempos.Contains(Event.current.mousePosition))
                {
                    tooltiptext = _languageHandler.ShowTranslation("The cannon is not in working order. Repair it the next time you make camp.", LanguagesSupported.en, false);
                }
            }

            // Only stacks drawn as buttons can be clicked, and only they get their item tooltip.
            if (!isCannonDraw)
            {
                if (GUI.Button(itempos, new GUIContent(), itemIconStyle))
                {
                    // The cap of three matches the three equipped slots; with three already
                    // equipped, a message is shown and both lists stay unchanged.
                    if (_playerInfo.itemsEquippedList.Count<3)
                    {
                        if (GameObject.FindGameObjectWithTag("HUD").audio != null) GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundInventoryItemEquip);

                        // Added to the equipped list now, and removed from the stored list after
                        // the foreach, because changing a List during foreach throws
                        // InvalidOperationException.
                        _playerInfo.itemsEquippedList.Add(item);

                        itemRemove = item;
                    }
                    else
                    {
                        playerMessage.ShowMessage(_languageHandler.ShowTranslation("You may only equip three items at a time.", LanguagesSupported.en, false));
                    }
                }

                if (itempos.Contains(Event.current.mousePosition))
                {
                    tooltiptext = _languageHandler.ShowTranslation(item.Item.tooltipkey, LanguagesSupported.en, false);
                    tooltiptext = tooltiptext.Replace(" [HOTKEY] "+_languageHandler.ShowTranslation("Free action", LanguagesSupported.en, false), string.Empty);
                    tooltiptext = tooltiptext.Replace("[Stack] ",string.Empty);
                    tooltiptext = tooltiptext.Replace("[s]",item.stackSize>1?"s":string.Empty);
                    tooltiptext = tooltiptext.Replace("[es]",item.stackSize>1?"es":string.Empty);
                }
            }

            // The count is drawn for greyed cannonballs as well, since this check is outside the
            // button branch.
            if (item.stackSize>1)
            {
                GUIContent stackSize = new GUIContent( item.stackSize.ToString() );

                DrawOutline(
                    new Rect(offsetX + iconItemWidth - headline18Style.CalcSize(stackSize).x - stackSizeOffsetX, (such_centery+offsetY) + iconItemHeight - headline18Style.CalcSize(stackSize).y - stackSizeOffsetY, headline18Style.CalcSize(stackSize).x, headline18Style.CalcSize(stackSize).y), 
                    stackSize,
                    headline18Style,
                    Color.black );
            }

            c++;
        }

        // Removes the equipped stack from the stored list, and later stacks move up one cell on
        // the next GUI event.
        if (itemRemove != null)
        {
            _playerInfo.itemsInventoryList.Remove(itemRemove);
        }

        GUI.EndGroup();

        // Right page
        GUI.BeginGroup(new Rect(leftPageWidth + rightPageLeftOffset, 0, leftPageWidth, leftPageHeight));

        // The right page is a second group offset by leftPageWidth + rightPageLeftOffset, so its
        // coordinates also start at that page's top-left corner.
        GUIContent page2Header1 = new GUIContent(_languageHandler.ShowTranslation("Resources", LanguagesSupported.en, false));
        GUI.Label(new Rect(marginleft5, margintop5, headline28Style.CalcSize(page2Header1).x, headline28Style.CalcSize(page2Header1).y), page2Header1, headline28Style);

        // Recomputed for the right page header; the trim line is drawn just under it.
        inventoryHeaderHeight = (int)headline28Style.CalcSize(page2Header1).y + topmargin5;

        DrawTrimLine(leftPageWidth, inventoryHeaderHeight, DialogGUI.TrimBarDirection.Up, 5);

        // resicons_top1 is a running y cursor; each header, trim line and row of icons adds its
        // height before the next element is placed.
        int resnames_left1 = marginResourcesLeft;
        int resicons_top1 = (int)headline28Style.CalcSize(page2Header1).y + trimBottomLeft.height + marginResources;

        GUIContent page1header5 = new GUIContent(_languageHandler.ShowTranslation("Tradeable", LanguagesSupported.en, false));

        GUI.Label(new Rect(marginleft5, resicons_top1, headline24SerifStyle.CalcSize(page1header5).x, headline24SerifStyle.CalcSize(page1header5).y), page1header5, headline24SerifStyle);
        // After the section label, the cursor moves past the label, then past a trim line and a
        // margin, before the first icon row.
        resicons_top1 += (int)headline24SerifStyle.CalcSize(page1header5).y;

        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);
        resicons_top1 += trimBottomLeft.height + margintop5;

        // Left column: the icon at marginleft5, its name at marginResourcesLeft, and the count
        // below the name in the larger serif style.
        Rect rectIconValuables = new Rect(marginleft5, resicons_top1, iconValuables.width, iconValuables.height);

        GUI.DrawTexture(rectIconValuables, iconValuables);

        GUIContent iconValuableContent1 = new GUIContent(_languageHandler.ShowTranslation("Valuables", LanguagesSupported.en, false));
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconValuableContent1).x, headline18Style.CalcSize(iconValuableContent1).y), iconValuableContent1, headline18Style);

        GUIContent iconValuableContent2 = new GUIContent(_playerInfo.resourceValuables.ToString());
        // The count's y is the name's y plus the name's measured height, so the two stack without
        // a gap.
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconValuableContent1).y, headline36SerifStyle.CalcSize(iconValuableContent2).x, headline36SerifStyle.CalcSize(iconValuableContent2).y), iconValuableContent2, headline36SerifStyle);

        if (rectIconValuables.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryValuables", LanguagesSupported.en, false);
        }

        // Right column: the same layout as the left column, shifted by half the page width.
        Rect rectIconEquipment = new Rect(leftPageWidth/2, resicons_top1, iconEquipment.width, iconEquipment.height);
        GUI.DrawTexture(rectIconEquipment, iconEquipment);

        GUIContent iconEquipmentContent1 = new GUIContent(_languageHandler.ShowTranslation("Equipment", LanguagesSupported.en, false));
        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconEquipmentContent1).x, headline18Style.CalcSize(iconEquipmentContent1).y), iconEquipmentContent1, headline18Style);

        GUIContent iconEquipmentContent2 = new GUIContent(_playerInfo.resourceEquipment.ToString());
        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconEquipmentContent1).y, headline36SerifStyle.CalcSize(iconEquipmentContent2).x, headline36SerifStyle.CalcSize(iconEquipmentContent2).y), iconEquipmentContent2, headline36SerifStyle);

        if (rectIconEquipment.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryEquipment", LanguagesSupported.en, false);
        }

        // Moves down one row; the row height comes from the right column's icon, so icons in a row
        // should share a height.
        resicons_top1 += iconEquipment.height + marginResources;

        Rect rectIconRations = new Rect(marginleft5, resicons_top1, iconRations.width, iconRations.height);
        GUI.DrawTexture(rectIconRations, iconRations);

        GUIContent iconRationsContent1 = new GUIContent(_languageHandler.ShowTranslation("Rations", LanguagesSupported.en, false));
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconRationsContent1).x, headline18Style.CalcSize(iconRationsContent1).y), iconRationsContent1, headline18Style);

        GUIContent iconRationsContent2 = new GUIContent(_playerInfo.resourceRations.ToString());
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconRationsContent1).y, headline36SerifStyle.CalcSize(iconRationsContent2).x, headline36SerifStyle.CalcSize(iconRationsContent2).y), iconRationsContent2, headline36SerifStyle);  
        
        if (rectIconRations.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryRations", LanguagesSupported.en, false);
        }

        Rect rectIconMedicine = new Rect(leftPageWidth/2, resicons_top1, iconMedicine.width, iconMedicine.height);
        GUI.DrawTexture(rectIconMedicine, iconMedicine);

        GUIContent iconMedicineContent1 = new GUIContent(_languageHandler.ShowTranslation("Medicine", LanguagesSupported.en, false));
        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconMedicineContent1).x, headline18Style.CalcSize(iconMedicineContent1).y), iconMedicineContent1, headline18Style);

        GUIContent iconMedicineContent2 = new GUIContent(_playerInfo.resourceMedicine.ToString());
        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconMedicineContent1).y, headline36SerifStyle.CalcSize(iconMedicineContent2).x, headline36SerifStyle.CalcSize(iconMedicineContent2).y), iconMedicineContent2, headline36SerifStyle); 
    
        if (rectIconMedicine.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryMedicine", LanguagesSupported.en, false);
        }



        // Ends the tradeable section; the craftable section repeats the header, trim, and two rows
        // of two resources.
        resicons_top1 += iconMedicine.height + marginResources;

        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);
        resicons_top1 += trimBottomLeft.height;

        GUIContent page1header6 = new GUIContent(_languageHandler.ShowTranslation("Craftable", LanguagesSupported.en, false));

        GUI.Label(new Rect(marginleft5, resicons_top1, headline24SerifStyle.CalcSize(page1header6).x, headline24SerifStyle.CalcSize(page1header6).y), page1header6, headline24SerifStyle);
        resicons_top1 += (int)headline24SerifStyle.CalcSize(page1header6).y;

        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);
        resicons_top1 += trimBottomLeft.height + margintop5;

        GUI.DrawTexture(new Rect(marginleft5, resicons_top1, iconWood.width, iconWood.height), iconWood);

        GUIContent iconWoodContents1 = new GUIContent(_languageHandler.ShowTranslation("Wood", LanguagesSupported.en, false));

        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconWoodContents1).x, headline18Style.CalcSize(iconWoodContents1).y), iconWoodContents1, headline18Style);

        GUIContent iconWoodContents2 = new GUIContent(_playerInfo.materialWood.ToString());

        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5+ headline18Style.CalcSize(iconWoodContents1).y, headline36SerifStyle.CalcSize(iconWoodContents2).x, headline36SerifStyle.CalcSize(iconWoodContents2).y), iconWoodContents2, headline36SerifStyle);

        // The hover rect is rebuilt here with the same values the icon was drawn with.
        if (new Rect(marginleft5, resicons_top1, iconWood.width, iconWood.height).Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryWood", LanguagesSupported.en, false);
        }

        Rect rectIconMetal = new Rect(leftPageWidth / 2, resicons_top1, iconMetal.width, iconMetal.height);
        GUI.DrawTexture(rectIconMetal, iconMetal);

        GUIContent iconMetalContents1 = new GUIContent(_languageHandler.ShowTranslation("Metal", LanguagesSupported.en, false));

        GUI.Label(new Rect(leftPageWidth / 2 + resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconMetalContents1).x, headline18Style.CalcSize(iconMetalContents1).y), iconMetalContents1, headline18Style);

        GUIContent iconMetalContents2 = new GUIContent(_playerInfo.materialMetal.ToString());

        GUI.Label(new Rect(leftPageWidth / 2 + resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconMetalContents1).y, headline36SerifStyle.CalcSize(iconMetalContents2).x, headline36SerifStyle.CalcSize(iconMetalContents2).y), iconMetalContents2, headline36SerifStyle);  
        
        if (rectIconMetal.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryMetal", LanguagesSupported.en, false);
        }

        resicons_top1 += iconMetal.height + marginResources;
        
        Rect rectIconRope = new Rect(marginleft5, resicons_top1, iconRope.width, iconRope.height);
        GUI.DrawTexture(rectIconRope, iconRope);

        GUIContent iconRopeContents1 = new GUIContent(_languageHandler.ShowTranslation("Rope", LanguagesSupported.en, false));
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconRopeContents1).x, headline18Style.CalcSize(iconRopeContents1).y), iconRopeContents1, headline18Style);

        GUIContent iconRopeContents2 = new GUIContent(_playerInfo.materialRope.ToString());
        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5+ headline18Style.CalcSize(iconRopeContents1).y, headline36SerifStyle.CalcSize(iconRopeContents2).x, headline36SerifStyle.CalcSize(iconRopeContents2).y), iconRopeContents2, headline36SerifStyle);   

        if (rectIconRope.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryRope", LanguagesSupported.en, false);
        }

         Rect rectIconOil = new Rect(leftPageWidth / 2, resicons_top1, iconOil.width, iconOil.height);
         GUI.DrawTexture(rectIconOil, iconOil);

GUIContent iconOilContents1 = new GUIContent(_languageHandler.ShowTranslation("Oil", LanguagesSupported.en, false));

GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconOilContents1).x, headline18Style.CalcSize(iconOilContents1).y), iconOilContents1, headline18Style);

GUIContent iconOilContents2 = new GUIContent(_playerInfo.materialOil.ToString());

GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5 + headline18Style.CalcSize(iconOilContents1).y, headline36SerifStyle.CalcSize(iconOilContents2).x, headline36SerifStyle.CalcSize(iconOilContents2).y), iconOilContents2, headline36SerifStyle); 
    
        if (rectIconOil.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryOil", LanguagesSupported.en, false);
        }

        resicons_top1 += iconOil.height + marginResources;

        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);
        resicons_top1 += trimBottomLeft.height;


        // The perishable section has one row: meat on the left and herbs on the right.
        GUIContent page1header7 = new GUIContent(_languageHandler.ShowTranslation("Perishable", LanguagesSupported.en, false));

        GUI.Label(new Rect(marginleft5, resicons_top1, headline24SerifStyle.CalcSize(page1header7).x, headline24SerifStyle.CalcSize(page1header7).y), page1header7, headline24SerifStyle);
        resicons_top1 += (int)headline24SerifStyle.CalcSize(page1header6).y;

        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);
        resicons_top1 += trimBottomLeft.height + margintop5;

        GUI.DrawTexture(new Rect(marginleft5, resicons_top1, iconMeat.width, iconMeat.height), iconMeat);

        GUIContent iconMeatContents1 = new GUIContent(_languageHandler.ShowTranslation("Meat", LanguagesSupported.en, false));

        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconMeatContents1).x, headline18Style.CalcSize(iconMeatContents1).y), iconMeatContents1, headline18Style);

        GUIContent iconMeatContents2 = new GUIContent(_playerInfo.materialMeat.ToString());

        GUI.Label(new Rect(resnames_left1, resicons_top1 + margintop5+ headline18Style.CalcSize(iconMeatContents1).y, headline36SerifStyle.CalcSize(iconMeatContents2).x, headline36SerifStyle.CalcSize(iconMeatContents2).y), iconMeatContents2, headline36SerifStyle);

        if (new Rect(marginleft5, resicons_top1, iconMeat.width, iconMeat.height).Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryMeat", LanguagesSupported.en, false);
        }

        Rect rectIconHerbs = new Rect(leftPageWidth / 2, resicons_top1, iconHerbs.width, iconHerbs.height);
        GUI.DrawTexture(rectIconHerbs, iconHerbs);

        GUIContent iconHerbsContents1 = new GUIContent(_languageHandler.ShowTranslation("Herbs", LanguagesSupported.en, false));

        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5, headline18Style.CalcSize(iconHerbsContents1).x, headline18Style.CalcSize(iconHerbsContents1).y), iconHerbsContents1, headline18Style);

        GUIContent iconHerbsContents2 = new GUIContent(_playerInfo.materialHerbs.ToString());

        GUI.Label(new Rect(leftPageWidth/2+resnames_left1, resicons_top1 + margintop5+ headline18Style.CalcSize(iconHerbsContents1).y, headline36SerifStyle.CalcSize(iconHerbsContents2).x, headline36SerifStyle.CalcSize(iconHerbsContents2).y), iconHerbsContents2, headline36SerifStyle);  
    
        // The cursor is advanced before the herbs hover check, but that check uses the rect built
        // earlier, so its position is not affected.
        resicons_top1 += iconHerbs.height + marginResources;

        if (rectIconHerbs.Contains(Event.current.mousePosition))
        {
            tooltiptext = _languageHandler.ShowTranslation("inventoryHerbs", LanguagesSupported.en, false);
        }

        // Closing trim line under the last resource row.
        DrawTrimLine(leftPageWidth, resicons_top1, DialogGUI.TrimBarDirection.Down, 5);

        // Close button at the bottom right, centred vertically in the bottom info bar band: y =
        // leftPageHeight − bottomInfoBar/2 − buttonHeight/2.
        if (GUI.Button(new Rect(leftPageWidth - rightPageLeftOffset - buttonGUIstyle.fixedWidth - marginleft5, leftPageHeight - bottomInfoBar/2 - buttonGUIstyle.fixedHeight/2f, buttonGUIstyle.fixedWidth, buttonGUIstyle.fixedHeight), _languageHandler.ShowTranslation("Close", LanguagesSupported.en, false), buttonGUIstyle))
        {
            if (GameObject.FindGameObjectWithTag("HUD").audio != null) GameObject.FindGameObjectWithTag("HUD").audio.PlayOneShot(soundButtonClick);
            // First clears the open menu state, then returns the game to its state before the
            // inventory was opened.
            GamePlay.instance.SwitchGUIState(GamePlay.MenuState.None, 0f, false);
            GamePlay.instance.SwitchToPreviousGameState();
        }

        GUI.EndGroup();

        GUI.EndGroup();

        // Determine if mouse is over window
        if (new Rect(0, 0, leftPageWidth, leftPageHeight).Contains(Event.current.mousePosition))
        {
            // Sets a flag MainScreenHUD reads every GUI event, true only while the mouse is inside
            // this rect in the remaining group's coordinates.
            MainScreenHUD.instance.mouseOverRightSideMenu = true;
        }
        else
        {
            MainScreenHUD.instance.mouseOverRightSideMenu = false;
        }

        GUI.EndGroup();

		// Drawn last so the tooltip appears above everything drawn on both pages.
		DrawTooltip(tooltiptext);

	}

    /// <summary>
    /// Draws text with a one-pixel outline: four copies in outColor at left, right, up and down
    /// offsets, then the text itself in its normal colour. For a position of (10,10), the copies go
    /// at (9,10), (11,10), (10,9) and (10,11), and the text goes at (10,10).
    /// </summary>
    private void DrawOutline( Rect position, GUIContent text, GUIStyle style, Color outColor )
    {
        GUIStyle backupStyle = style;
        // GUIStyle is a reference type shared through GUIStyleLibrary, so the original text colour
        // is saved here and restored, otherwise every later label using the style would draw in
        // outColor.
        Color textColor = style.normal.textColor;
        style.normal.textColor = outColor;
        // Each step undoes the previous offset, so position returns to the original point before
        // the final label.
        position.x--;
        GUI.Label( position, text, style );
        position.x += 2;
        GUI.Label( position, text, style );
        position.x--;
        position.y--;
        GUI.Label( position, text, style );
        position.y += 2;
        GUI.Label( position, text, style );
        position.y--;
        // Restores the colour before the final label, so the text itself appears in its normal
        // colour on top of the outline copies.
        style.normal.textColor = textColor;
        GUI.Label( position, text, style );
        style = backupStyle;
    }
}
